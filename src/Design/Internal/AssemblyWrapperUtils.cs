#region Using directives

using System;
using System.IO;

#endregion Using directives

namespace Infragistics.Win.Design.Internal
{
    /// <summary>
    /// Puts assemblies that the design assembly carries as embedded resources into files, so that they can be loaded.
    /// </summary>
    internal static class AssemblyWrapperUtils
    {
        #region TempFilePath

        /// <summary>
        /// The folder that the embedded assemblies are written to.
        /// </summary>
        internal static string TempFilePath
        {
            get { return Path.Combine(Path.GetTempPath(), typeof(AssemblyWrapperUtils).Assembly.GetName().Name); }
        }

        #endregion TempFilePath

        #region CopyFile

        /// <summary>
        /// Writes the embedded resource to the path, creating its folder, unless the file is there already.
        /// </summary>
        /// <param name="resourceName">The name of the embedded resource.</param>
        /// <param name="path">The path of the file.</param>
        /// <returns>True when the file is there.</returns>
        internal static bool CopyFile(string resourceName, string path)
        {
            if (!File.Exists(path))
            {
                using (Stream resource = typeof(AssemblyWrapperUtils).Assembly.GetManifestResourceStream(resourceName))
                {
                    if (resource == null)
                        return false;

                    Directory.CreateDirectory(Path.GetDirectoryName(path));

                    using (FileStream file = File.Create(path))
                        resource.CopyTo(file);
                }
            }

            return File.Exists(path);
        }

        #endregion CopyFile
    }
}
