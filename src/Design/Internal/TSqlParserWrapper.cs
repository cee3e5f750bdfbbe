/*
 * Runs T-SQL parsing through a parser assembly that is carried as an embedded resource, written to
 * a temporary folder and loaded by path, so every call into it here goes through reflection by
 * type name. The Assembly property loads the file, and the type properties resolve the parser,
 * script, token and error types from it. Parse creates and caches one parser instance and invokes
 * its Parse method. It then copies the returned script's token stream and error list into this
 * library's own TSqlScript, TSqlParserToken and TSqlParseError objects, so callers never hold
 * objects of the loaded assembly's types.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Collections;
using Infragistics.Designers.SqlEditor;

#endregion Using directives

namespace Infragistics.Win.Design.Internal
{
    internal class TSqlParserWrapper : ITSqlParser
    {
        #region Constants

        /// <summary>
        /// Prefix of the manifest resource name; joined to DLL_RESOURCE_NAME with a dot to give the
        /// full name of the embedded file.
        /// </summary>
        private const string RESOURCE_LOCATION = "Infragistics.Win.Design.SQLEditor";
        private const string DLL_RESOURCE_NAME = "Microsoft.SqlServer.TransactSql.ScriptDom.dll";

        /// <summary>
        /// Full type names looked up in the loaded assembly; a name that does not match makes the
        /// corresponding Type property return null.
        /// </summary>
        private const string TSqlParserTypeName = "Microsoft.SqlServer.TransactSql.ScriptDom.TSqlParser";
        private const string TSql100ParserTypeName = "Microsoft.SqlServer.TransactSql.ScriptDom.TSql100Parser";
        private const string TSqlParserTokenTypeName = "Microsoft.SqlServer.TransactSql.ScriptDom.TSqlParserToken";
        private const string TSqlScriptTypeName = "Microsoft.SqlServer.TransactSql.ScriptDom.TSqlScript";
        private const string ParseErrorTypeName = "Microsoft.SqlServer.TransactSql.ScriptDom.ParseError";

        #endregion Constants

        #region Members

        /// <summary>
        /// Set once the extracted file has loaded; it stays null if extraction failed, and the next
        /// access then tries again.
        /// </summary>
        private Assembly assembly = null;
        /// <summary>
        /// The TSql100Parser instance created on the first parse and reused by every later Parse
        /// call on this wrapper.
        /// </summary>
        private object parser = null;

        #endregion Members

        #region TSqlParser wrapper

        public Assembly Assembly 
        {
            get 
            {
                if (this.assembly == null)
                {
                    string filepath = string.Format("{0}\\{1}", AssemblyWrapperUtils.TempFilePath, DLL_RESOURCE_NAME);
                    string resourceLocation = string.Format("{0}.{1}", RESOURCE_LOCATION, DLL_RESOURCE_NAME);

                    // The file at filepath is loaded only when CopyFile returns true; on false the
                    // field stays null.
                    if (AssemblyWrapperUtils.CopyFile(resourceLocation, filepath))
                        this.assembly = Assembly.LoadFrom(filepath);
                }

                return this.assembly;
            }
        }

        public Type TSqlParserType
        {
            get { return this.Assembly.GetType(TSqlParserTypeName); }
        }

        public Type TSql100ParserType
        {
            get { return this.Assembly.GetType(TSql100ParserTypeName); }
        }

        public Type TSqlScriptType
        {
            get { return this.Assembly.GetType(TSqlScriptTypeName); }
        }

        public Type TSqlParserTokenType
        {
            get { return this.Assembly.GetType(TSqlParserTokenTypeName); }
        }

        public Type ParseErrorType
        {
            get { return this.Assembly.GetType(ParseErrorTypeName); }
        }

        private object Parser
        {
            get 
            {
                if (this.parser == null)
                    this.parser = this.CreateTSql100Parser();

                return this.parser;
            }
        }

        #endregion TSqlParser wrapper

        #region Method

        /// <summary>
        /// Finds the TSql100Parser constructor that takes a single bool and invokes it with
        /// initialQuotedIdentifiers, which is true when the Parser property calls this with no
        /// argument.
        /// </summary>
        private object CreateTSql100Parser(bool initialQuotedIdentifiers = true)
        {
            Type parserType = this.TSql100ParserType;

            ConstructorInfo info = parserType.GetConstructor(new Type[] { typeof(bool) } );
            return info.Invoke(new object[] { initialQuotedIdentifiers });
        }

        public TSqlScript Parse(TextReader reader, out IList<TSqlParseError> errors)
        {
            errors = null;

            // Builds the closed type IList<ParseError> from the loaded assembly, so GetMethod can
            // match the Parse(TextReader, out IList<ParseError>) overload by its exact signature.
            Type OutType = typeof(IList<>);
            OutType = OutType.MakeGenericType(new Type[] { this.ParseErrorType });

            // The method is looked up on the base TSqlParser type but invoked on the TSql100Parser
            // instance from the Parser property.
            MethodInfo ParseMethod = this.TSqlParserType.GetMethod("Parse", new Type[] { typeof(TextReader), OutType.MakeByRefType() });

            // Reflection writes an out argument back into the args array, so the error list is
            // read from args[1] after Invoke; the null in errors is only a placeholder here.
            object[] args = new object[] { reader, errors };
            object result = ParseMethod.Invoke(this.Parser, args);
            object passBackErrors = args[1];


            PropertyInfo prop = this.TSqlScriptType.GetProperty("ScriptTokenStream", BindingFlags.Instance | BindingFlags.Public);
            object scriptTokenStream = prop.GetValue(result, null);

            // Each token from the loaded assembly is copied into a local TSqlParserToken through
            // its TokenType, Offset and Text properties.
            IList tokenStream = scriptTokenStream as IList;

            Type parserTokenType = this.TSqlParserTokenType;
            List<TSqlParserToken> parserTokenStream = new List<TSqlParserToken>();

            TSqlTokenType tokenType;
            int offset;
            string text;

            foreach (var item in tokenStream)
            {
                prop = parserTokenType.GetProperty("TokenType");
                // The foreign enum value is cast straight to the local TSqlTokenType, so the two
                // enums must share underlying numbers.
                tokenType = (TSqlTokenType)prop.GetValue(item, null);

                prop = parserTokenType.GetProperty("Offset");
                offset = (int)prop.GetValue(item, null);

                prop = parserTokenType.GetProperty("Text");
                text = prop.GetValue(item, null) as string;

                parserTokenStream.Add(new TSqlParserToken(tokenType, offset, text));
            }

            prop = this.TSqlScriptType.GetProperty("FragmentLength");
            int fragmentLength = (int)prop.GetValue(result, null);

            prop = this.TSqlScriptType.GetProperty("LastTokenIndex");
            int lastTokenIndex = (int)prop.GetValue(result, null);

            // FragmentLength and LastTokenIndex are copied unchanged from the script object.
            TSqlScript script = new TSqlScript(parserTokenStream, fragmentLength, lastTokenIndex);

            // The token-list variable is reused to hold the returned error list.
            tokenStream = passBackErrors as IList;
            Type parseErrorType;
            List<TSqlParseError> parseErrors;

            int errorOffset;
            int errorColumn;
            int errorLine;
            string errorMessage;

            // If no error list came back, errors keeps the null it was given at the start; an
            // empty list instead yields an empty parseErrors list.
            if (tokenStream != null)
            {
                parseErrorType = this.ParseErrorType;
                parseErrors = new List<TSqlParseError>();

                foreach (var item in tokenStream)
                {
                    prop = parseErrorType.GetProperty("Offset");
                    errorOffset = (int)prop.GetValue(item, null);

                    prop = parseErrorType.GetProperty("Column");
                    errorColumn = (int)prop.GetValue(item, null);

                    prop = parseErrorType.GetProperty("Line");
                    errorLine = (int)prop.GetValue(item, null);

                    prop = parseErrorType.GetProperty("Message");
                    errorMessage = prop.GetValue(item, null) as string;

                    // TSqlParseError takes line before column, the reverse of the order in which
                    // the properties are read above.
                    parseErrors.Add(new TSqlParseError(errorOffset, errorLine, errorColumn, errorMessage));
                }

                errors = parseErrors;                
            }

            return script;
        }

        #endregion Methods

        #region Constructor

        public TSqlParserWrapper()
        {
        }

        #endregion Constructor
    }
}
