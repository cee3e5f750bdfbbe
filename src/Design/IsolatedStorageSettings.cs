using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Formatters.Binary;

namespace Infragistics.Win.Design
{
	/// <summary>
	/// Named settings of the designers, kept in the user's isolated storage so that they survive between sessions.
	/// </summary>
	internal class IsolatedStorageSettings : IDisposable
	{
		#region Members

		private readonly string fileName;
		private Dictionary<string, object> customProperties;

		#endregion // Members

		#region Constructor

		private IsolatedStorageSettings(string name)
		{
			this.fileName = name + ".settings";
		}

		#endregion // Constructor

		#region GetSettings

		/// <summary>
		/// Returns the settings stored under the name, empty when none were saved.
		/// </summary>
		internal static IsolatedStorageSettings GetSettings(string name)
		{
			IsolatedStorageSettings settings = new IsolatedStorageSettings(name);

			using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
			{
				if (store.FileExists(settings.fileName))
				{
					using (Stream stream = store.OpenFile(settings.fileName, FileMode.Open, FileAccess.Read))
						settings.customProperties = (Dictionary<string, object>)new BinaryFormatter().Deserialize(stream);
				}
			}

			return settings;
		}

		#endregion // GetSettings

		#region CustomProperties

		/// <summary>
		/// Returns the stored values by name.
		/// </summary>
		internal Dictionary<string, object> CustomProperties
		{
			get
			{
				if (this.customProperties == null)
					this.customProperties = new Dictionary<string, object>();

				return this.customProperties;
			}
		}

		#endregion // CustomProperties

		#region Save

		/// <summary>
		/// Writes the values to isolated storage.
		/// </summary>
		internal void Save()
		{
			using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
			using (Stream stream = store.OpenFile(this.fileName, FileMode.Create, FileAccess.Write))
				new BinaryFormatter().Serialize(stream, this.CustomProperties);
		}

		#endregion // Save

		#region Dispose

		/// <summary>
		/// Releases the settings.
		/// </summary>
		public void Dispose()
		{
			this.customProperties = null;
		}

		#endregion // Dispose
	}
}
