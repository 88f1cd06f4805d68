/*
 * Static test helpers: comparing images by hashing their converted bytes, finding a property by
 * name ignoring case, flattening XML-like text for comparison, writing a log into an m_Log field
 * by reflection, and disposing a reference while clearing it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using Selvevel.Core.Runtime;
using Selvevel.Core.Runtime.CodeAnalysis;
using System.Security.Cryptography;
using System.Text;

namespace Selvevel.Core.TestSupport
{
	/// <summary>
	/// A collection of helpful test methods.
	/// </summary>
	[Experimental("Basically working, but Tests are missing.")]
	public static class TestUtils
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		[Obsolete("Use CompareImages instead, which should do the same")]
		public static bool CompareBitmaps(Bitmap bmp1, Bitmap bmp2)
		{
			return CompareImages(bmp1, bmp2);
		}

		public static bool CompareImages(Image img1, Image img2)
		{
			var isEqual = true;
			// Different sizes mean false at once; otherwise both images go through ImageConverter
			// to byte arrays and their SHA-256 hashes are compared, so images converting to
			// different bytes compare unequal.
			if (img1.Size != img2.Size)
			{
				isEqual = false;
			}
			else
			{
				var converter = new ImageConverter();
				var img1Bytes = new byte[1];
				img1Bytes = (byte[])converter.ConvertTo(img1, img1Bytes.GetType());
				var img2Bytes = new byte[1];
				img2Bytes = (byte[])converter.ConvertTo(img2, img2Bytes.GetType());
				var sha256 = new SHA256Managed();
				var sha256_img1Bytes = sha256.ComputeHash(img1Bytes);
				var sha256_img2Bytes = sha256.ComputeHash(img2Bytes);

				// isEqual in the condition ends the scan at the first differing hash byte.
				for (var i = 0; (i < sha256_img1Bytes.Length) && (i < sha256_img2Bytes.Length) && isEqual; i++)
				{
					if (sha256_img1Bytes[i] != sha256_img2Bytes[i])
					{
						isEqual = false;
					}
				}
			}
			return isEqual;
		}

		public static bool ContainsProperty(string name, PropertyDescriptorCollection properties)
		{
			return properties.Find(name, ignoreCase: true) != null;
		}

		public static string GetComparableXmlLikeString(string xml)
		{
			// Removes CRLF pairs, spaces and tabs and turns double quotes into single, e.g. <a
			// x="1"> CRLF tab <b/> becomes <ax='1'><b/>; a lone LF is kept.
			var intermediate = new StringBuilder(xml);
			intermediate.Replace("\r\n", string.Empty);
			intermediate.Replace(" ", string.Empty);
			intermediate.Replace("\t", string.Empty);
			intermediate.Replace("\"", "'");
			return intermediate.ToString();
		}

		public static void InjectLogMock(object instance, ILog logMock)
		{
			if (instance == null)
			{
				throw new ArgumentNullException("instance");
			}
			if (logMock == null)
			{
				throw new ArgumentNullException("logMock");
			}
			var instanceType = instance.GetType();
			if (!InjectLogMock(instance, logMock, instanceType))
			{
				throw new InvalidOperationException(
					"Could not get a field called m_Log from the Type " + instanceType);
			}
		}

		/// <summary>
		/// GetField does not return private fields declared on base types, so the search walks up
		/// the base chain, stopping before object; the first m_Log found, static or instance, gets
		/// the mock.
		/// </summary>
		private static bool InjectLogMock(object instance, ILog logMock, Type type)
		{
			FieldInfo logFieldInfo;
			if (TryGetFieldFromType(type, "m_Log", out logFieldInfo))
			{
				logFieldInfo.SetValue(instance, logMock);
				return true;
			}
			return (type.BaseType != null) && (type.BaseType != typeof(object)) &&
				InjectLogMock(instance, logMock, type.BaseType);
		}

		private static bool TryGetFieldFromType(Type type, string fieldName, out FieldInfo field)
		{
			field = type.GetField(fieldName, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Instance);
			return field != null;
		}

		public static void SafeDispose<T>(ref T disposable)
			where T : class, IDisposable
		{
			if (disposable == null)
			{
				return;
			}
			// The caller's reference is cleared before Dispose runs, so it ends null even when
			// Dispose throws; the exception is written to the console and rethrown.
			var tmp = disposable;
			disposable = null;
			try
			{
				tmp.Dispose();
			}
			catch (Exception obj)
			{
				Console.WriteLine(string.Format("FATAL ERROR: Exception when trying to dispose {0} ({1}).", tmp.GetType(), obj));

				throw;
			}
		}
	}
}
