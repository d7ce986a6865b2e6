/*
 * Leaf component that adds a user type string, text control data kept in a StringBuilder, and raw
 * picture bytes to the base component. Copying and clearing extend the base versions, and the user
 * type takes part in the default keywords like the base string properties.
 */
namespace Solnolia.JetUtilityServer.LibraryManager.DataClasses
{
	#region Using Directives

	using System;
	using System.Drawing;
	using System.Text;
	using System.IO;
	using System.Drawing.Imaging;
	using System.Xml.Linq;

	using Solnolia.Common.Components.Reflection;

	#endregion

    using JetUtilityServer.LibraryManager.Xml;

	/// <summary>
	/// Represents a JetViewSoft-Control.
	/// </summary>
	[System.ComponentModel.Description("Control")]
	public sealed class Control : Component
	{
		#region Fields

		private string _userType;
		private StringBuilder _controlData = new StringBuilder();

		#endregion

		public override int CountJvsObjects(int maxDataObjects)
		{
			// Counts by parsing the current control data text through JvsDataXmlParser.
			return Xml.JvsDataXmlParser.CountJvsObjects(this.ControlData, maxDataObjects, true);
		}

		#region Clear

		internal override void Clear()
		{
			base.Clear();
			this._controlData = new StringBuilder();
			this.PictureData = null;
		}
		#endregion

		internal override bool CopyMembersFrom(Component other)
		{
			lock (Gate)
			{
				if (!base.CopyMembersFrom(other))
					return false;

				var otherControl = other as Control;
				if (otherControl != null)
				{
					UserType = otherControl.UserType;
					PictureData = otherControl.PictureData;
					// The picture byte array is shared with the source, while the control data
					// gets a new builder.
					this._controlData = new StringBuilder(otherControl.ControlData);
				}

				return true;
			}
		}

		internal String UserType
		{
			get
			{
				return this._userType;
			}
			set
			{
				lock (Gate)
				{
					if (!String.Equals(this._userType, value))
					{
						// The old user type keyword is removed before the new one is added. A null
						// value is stored as empty and adds no keyword.
						this._defaultKeywords.Remove(this._userType);

						this.IsModified = true;
						if (value == null)
						{
							this._userType = string.Empty;
						}
						else
						{
							this._defaultKeywords.Add(value);
							this._userType = value;
						}
					}
				}
			}
		}

		public String ControlData
		{
			get
			{
				return this._controlData.ToString();
			}
			internal set
			{
				lock (Gate)
				{
					// ControlData returns a new string on each get. The setter refills the same
					// builder in place, and a null value leaves it empty.
					if (!this._controlData.ToString().Equals(value))
					{
						this._controlData.Clear();
						this._controlData.Append(value);

						this.IsModified = true;
					}
				}
			}
		}

		internal byte[] PictureData { get; set; }

		public Image Picture
		{
			get
			{
				lock (Gate)
				{
					// Decodes a new Image from the bytes on each access, or returns null when
					// there are no bytes.
					return CreatePicture(this.PictureData);
				}
			}
		}

		private static Image CreatePicture(byte[] byteArr)
		{
			if (byteArr == null || byteArr.Length < 1)
				return null;

			// The stream must stay open for the lifetime of the image.
			var memoryStream = new MemoryStream(byteArr);
			return Image.FromStream(memoryStream);
		}

		public static byte[] GetPictureData(Image image)
		{
			if (image == null)
				return null;

			using (var memoryStream = new MemoryStream())
			using (var clonedImage = (Image)image.Clone())
			{
				// Saves a copy of the image as PNG and returns the encoded bytes.
				clonedImage.Save(memoryStream, ImageFormat.Png);
				return memoryStream.ToArray();
			}
		}
	}
}
