/*
 * Converts WPF brushes to a versioned byte layout and back. ToByteArray writes a ushort version, a
 * one-byte BrushType tag and a payload for that brush type: four ARGB bytes for a solid color, a
 * XAML string for gradients and other brushes, and length-prefixed image bytes from _BSC for an
 * ImageBrush. A VisualBrush over a Grid is written as a child count, a tagged entry for each
 * Rectangle or Image child, then six strings for tiling, viewport, alignment and stretch. Both
 * FromByteArray overloads read this sequence in the same order and rebuild the brush, and
 * RetrieveOriginalImageFromByteArray walks it to extract a VisualBrush's bitmap.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.WPF;
using Sydefen.Utils.Files;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Xml;

namespace Sydefen.Utils.Graphic
{
	/// <summary>
	/// Class to convert a Brush to and from a Byte Array
	/// </summary>
	public class BinarySydefenBrushConverterV1 : IWPFBrushBinaryConverter
	{
		/// <summary>
		/// Written first by ToByteArray and compared by every reader; any other value makes the
		/// readers throw ArgumentException before the brush tag is read.
		/// </summary>
		private const ushort SERIALIZATION_VERSION = 1;
		/// <summary>
		/// Holds the input stream only while the three-argument FromByteArray runs; that call sets
		/// it at the start and disposes and clears it in its finally block.
		/// </summary>
		private MemoryStream ms;

		/// <summary>
		/// Turns the bitmap behind an Image child or ImageBrush into the byte block written after
		/// an Int32 length, and turns such a block back into a BitmapSource when reading.
		/// </summary>
		IBitmapSourceConverter _BSC = new PngBitmapSourceFunctions();
		
		/// <summary>
		/// Serialize to ByteArray
		/// </summary>
		/// <param name="_Brush"></param>
		/// <returns></returns>
		public byte[] ToByteArray(Brush _Brush)
		{
			// Builds the layout in memory; a null brush still yields three bytes, the version and
			// the Empty tag. For example, an opaque red SolidColorBrush gives seven bytes: 01 00
			// (the version as a little-endian ushort), the SolidColorBrush tag, then FF FF 00 00
			// for A, R, G and B.
			MemoryStream _MemoryStream = new MemoryStream();
			BinaryWriter _BinaryWriter = null;

			try
			{
				// UTF8 matches the encoding every reader passes to its BinaryReader.
				_BinaryWriter = new BinaryWriter(_MemoryStream, Encoding.UTF8);
				//write serialization version
				_BinaryWriter.Write(SERIALIZATION_VERSION);

				if (_Brush != null)
				{
					// Only a VisualBrush whose Visual is a Grid is written; any other Visual
					// throws ArgumentException, and a null Visual writes no tag, leaving just the
					// two version bytes.
					if (_Brush is VisualBrush)
					{

						VisualBrush visBrush = (VisualBrush)_Brush;
						if (visBrush.Visual != null)
						{
							if (visBrush.Visual is Grid)
							{
								String s = String.Empty;

								_BinaryWriter.Write(Convert.ToByte(BrushType.VisualBrush));

								Grid grid = (Grid)visBrush.Visual;
								// The count is written as an Int16 and read back with ReadInt16;
								// Convert.ToInt16 throws OverflowException above 32767 children.
								_BinaryWriter.Write(Convert.ToInt16(grid.Children.Count));
								foreach (UIElement obj in grid.Children)
								{
									// Each entry is a one-byte VisualBrushUIElementType tag
									// followed by its data; the readers switch on the same tag
									// inside a loop of the same shape.
									if (obj is Rectangle)
									{
										_BinaryWriter.Write(Convert.ToByte(VisualBrushUIElementType.Rectangle));
										Rectangle rec = (Rectangle)obj;
										// The rectangle is stored as XAML, so the properties
										// XamlWriter records come back through XamlReader.Parse.
										s = XamlWriter.Save(rec);
										BinaryStringConverter.WriteString(_BinaryWriter, s);

									}
									else if (obj is System.Windows.Controls.Image)
									{
										_BinaryWriter.Write(Convert.ToByte(VisualBrushUIElementType.Bitmap));
										System.Windows.Controls.Image img = (System.Windows.Controls.Image)obj;

										// The Image's Source must be a BitmapSource or the cast
										// throws. Its bytes are preceded by their Int32 length, so
										// a reader can allocate the exact buffer before reading.
										byte[] byData = _BSC.ToByteArray((BitmapSource)img.Source);
										_BinaryWriter.Write(byData.GetLength(0));
										_BinaryWriter.Write(byData);
									}
								}

								// The six trailing properties go out in a fixed order (TileMode,
								// Viewport, ViewportUnits, AlignmentX, AlignmentY, Stretch), and
								// every reader consumes them in that order. The enums are written
								// as their names so that Enum.Parse can restore them.
								BinaryStringConverter.WriteString(_BinaryWriter, visBrush.TileMode.ToString());

								// The Viewport Rect is saved as XAML rather than as four doubles
								// and is parsed back with XamlReader.Parse.
								s = XamlWriter.Save(visBrush.Viewport);
								BinaryStringConverter.WriteString(_BinaryWriter, s);

								BinaryStringConverter.WriteString(_BinaryWriter, visBrush.ViewportUnits.ToString());

								BinaryStringConverter.WriteString(_BinaryWriter, visBrush.AlignmentX.ToString());
								BinaryStringConverter.WriteString(_BinaryWriter, visBrush.AlignmentY.ToString());

								BinaryStringConverter.WriteString(_BinaryWriter, visBrush.Stretch.ToString());
							}
							else
							{
								throw new ArgumentException("Expected Grid object not available!");
							}
						}
					}
					else if (_Brush is SolidColorBrush)
					{
						// Channels are written A, R, G, B, which matches the argument order of
						// Color.FromArgb on read.
						_BinaryWriter.Write(Convert.ToByte(BrushType.SolidColorBrush));
						SolidColorBrush solidBrush = (SolidColorBrush)_Brush;
						Color c = solidBrush.Color;
						_BinaryWriter.Write(c.A);
						_BinaryWriter.Write(c.R);
						_BinaryWriter.Write(c.G);
						_BinaryWriter.Write(c.B);
					}
					else if (_Brush is LinearGradientBrush)
					{
						_BinaryWriter.Write(Convert.ToByte(BrushType.LinearGradientBrush));
						LinearGradientBrush lGBrush = _Brush as LinearGradientBrush;
						// The whole gradient brush is stored as one XAML string, which carries its
						// stops and other set properties.
						String s = XamlWriter.Save(lGBrush);
						BinaryStringConverter.WriteString(_BinaryWriter, s);
					}
					else if (_Brush is RadialGradientBrush)
					{
						_BinaryWriter.Write(Convert.ToByte(BrushType.RadialGradientBrush));
						RadialGradientBrush rGBrush = _Brush as RadialGradientBrush;
						String s = XamlWriter.Save(rGBrush);
						BinaryStringConverter.WriteString(_BinaryWriter, s);
					}
					else if (_Brush is ImageBrush)
					{
						_BinaryWriter.Write(Convert.ToByte(BrushType.ImageBrush));
						ImageBrush iBrush = _Brush as ImageBrush;

						// Uses the same Int32 length plus bytes layout as an Image child in a
						// VisualBrush; the ImageSource must be a BitmapSource or the cast throws
						// InvalidCastException.
						byte[] byData = _BSC.ToByteArray((BitmapSource)iBrush.ImageSource);
						_BinaryWriter.Write(byData.GetLength(0));
						_BinaryWriter.Write(byData);
					}
					else
					{
						// Any other Brush type is stored as XAML under the Unknown tag, and
						// readers rebuild it by parsing that XAML as a Brush.
						_BinaryWriter.Write(Convert.ToByte(BrushType.Unknown));
						Brush brush = _Brush;
						{
							String s = XamlWriter.Save(brush);
							BinaryStringConverter.WriteString(_BinaryWriter, s);
						}
					}
				}
				else
				{
					_BinaryWriter.Write(Convert.ToByte(BrushType.Empty));
				}
			}
			finally
			{
				// Closing the writer also closes the MemoryStream, but ToArray below still returns
				// the contents because MemoryStream allows ToArray after it is closed. If an
				// exception was thrown, it propagates after this cleanup and no array is returned.
				if (_BinaryWriter != null)
				{
					_BinaryWriter.Flush();
					_BinaryWriter.Close();
					_BinaryWriter = null;
				}
			}

			//Returning Result
			byte[] byResult = _MemoryStream.ToArray();
			_MemoryStream.Dispose();

			return byResult;
		}

		/// <summary>
		/// Deserialize from ByteArray
		/// </summary>
		/// <param name="nID"></param>
		/// <param name="byData"></param>
		/// <param name="sSolutionTempPath"></param>
		/// <returns></returns>
		public Brush FromByteArray(long nID, byte[] byData, string sSolutionTempPath)
		{
			// Returns null for null or zero-length data and for the Empty tag, and throws
			// ArgumentException when the version differs. nID and sSolutionTempPath only decide
			// where bitmap data goes: image children of a VisualBrush are written to a file and
			// loaded from it, and ImageBrush bytes are passed to _BSC together with the path.
			Brush _Brush = null;

			if (byData != null)
			{
				if (byData.GetLength(0) > 0)
				{
					BinaryReader _BinaryReader = null;

					try
					{
						ms = new MemoryStream(byData);
						_BinaryReader = new BinaryReader(ms, Encoding.UTF8);
						UInt16 nSerivalizationVersion = _BinaryReader.ReadUInt16();

						if (nSerivalizationVersion == SERIALIZATION_VERSION)
						{
							// now read/process object itself
							BrushType _BrushType = (BrushType)_BinaryReader.ReadByte();

							// There is no default case, so a tag outside the handled values leaves
							// _Brush null and the method returns null.
							switch (_BrushType)
							{
								case BrushType.Empty:
									{
										// Returning here still runs the finally block, which
										// disposes the reader and the stream.
										return null;
									}
								case BrushType.VisualBrush:
									{
										// The rebuilt Grid gets the same 10 by 10 minimum size as
										// the Grid that SydefenVisualBrushBuilder creates.
										Grid myGrid = new Grid();
										myGrid.MinWidth = 10;
										myGrid.MinHeight = 10;

										VisualBrush myVisBrush = new VisualBrush();
										myVisBrush.Visual = myGrid;
										String sValue = String.Empty;

										int nLength = _BinaryReader.ReadInt16();

										for (int i = 0; i < nLength; i++)
										{
											VisualBrushUIElementType _VisualBrushUIElementType = (VisualBrushUIElementType)_BinaryReader.ReadByte();
											switch (_VisualBrushUIElementType)
											{
												case (VisualBrushUIElementType.Rectangle):
													{
														sValue = BinaryStringConverter.ReadString(_BinaryReader);
														Rectangle rec = (Rectangle)XamlReader.Parse(sValue);
														// Names are assigned on read rather than taken from
														// the XAML; Rec1 and Img1 are the names
														// SydefenVisualBrushBuilder searches for.
														rec.Name = "Rec1";
														myGrid.Children.Add(rec);

														break;
													}
												case (VisualBrushUIElementType.Bitmap):
													{
														int nLength2 = _BinaryReader.ReadInt32();
														byte[] by2 = new byte[nLength2];
														_BinaryReader.Read(by2, 0, nLength2);

														// Every bitmap child in one call goes to the same
														// file name, for example Image_42.png in the temp
														// folder when nID is 42. GetImageSource decodes the
														// file fully before it returns, so the next child
														// can overwrite the file.
														String sPath2 = System.IO.Path.Combine(sSolutionTempPath, "Image_" + nID + ".png");

														FileWriter.WriteBinary(sPath2, by2);

														Image img = new Image();
														img.Name = "Img1";
														img.Source = GetImageSource(sPath2);
														myGrid.Children.Add(img);
														by2 = null;
													}
													break;
											}
										}

										sValue = BinaryStringConverter.ReadString(_BinaryReader);
										// The trailing strings are read in exactly the order
										// ToByteArray wrote them; Enum.Parse throws
										// ArgumentException when a name does not match.
										myVisBrush.TileMode = (TileMode)Enum.Parse(typeof(TileMode), sValue);

										sValue = BinaryStringConverter.ReadString(_BinaryReader);
										// An empty Viewport string is skipped, which leaves the
										// VisualBrush's default Viewport in place.
										if (!string.IsNullOrEmpty(sValue))
										{
											myVisBrush.Viewport = (Rect)XamlReader.Parse(sValue);
										}

										sValue = BinaryStringConverter.ReadString(_BinaryReader);
										myVisBrush.ViewportUnits = (BrushMappingMode)Enum.Parse(typeof(BrushMappingMode), sValue);

										sValue = BinaryStringConverter.ReadString(_BinaryReader);
										myVisBrush.AlignmentX = (AlignmentX)Enum.Parse(typeof(AlignmentX), sValue);
										sValue = BinaryStringConverter.ReadString(_BinaryReader);
										myVisBrush.AlignmentY = (AlignmentY)Enum.Parse(typeof(AlignmentY), sValue);

										sValue = BinaryStringConverter.ReadString(_BinaryReader);
										myVisBrush.Stretch = (Stretch)Enum.Parse(typeof(Stretch), sValue);

										_Brush = myVisBrush;
										break;
									}
								case BrushType.SolidColorBrush:
									{

										// The bytes arrive in A, R, G, B order, matching the
										// parameters of Color.FromArgb.
										Byte b1 = _BinaryReader.ReadByte();
										Byte b2 = _BinaryReader.ReadByte();
										Byte b3 = _BinaryReader.ReadByte();
										Byte b4 = _BinaryReader.ReadByte();

										SolidColorBrush scb = new SolidColorBrush(Color.FromArgb(b1, b2, b3, b4));
										_Brush = (Brush)scb;

										break;
									}
								case BrushType.LinearGradientBrush:
									{
										String sValue = BinaryStringConverter.ReadString(_BinaryReader);
										// The parsed object is cast to the tagged type, so XAML
										// for a different brush type throws InvalidCastException.
										_Brush = ((LinearGradientBrush)XamlReader.Parse(sValue));
										break;
									}
								case BrushType.RadialGradientBrush:
									{
										String sValue = BinaryStringConverter.ReadString(_BinaryReader);
										_Brush = (RadialGradientBrush)XamlReader.Parse(sValue);
										break;
									}
								case BrushType.ImageBrush:
									{
										int nLength = _BinaryReader.ReadInt32();
										byte[] by = new byte[nLength];
										_BinaryReader.Read(by, 0, nLength);

										// The image bytes are handed to _BSC together with the
										// temp path; this method does not write them to a file
										// itself.
										BitmapSource bitmapSource = _BSC.FromByteArray(by, sSolutionTempPath);
										_Brush = new ImageBrush(bitmapSource);

										break;
									}
								case BrushType.Unknown:
									{
										String sValue = BinaryStringConverter.ReadString(_BinaryReader);
										_Brush = (Brush)XamlReader.Parse(sValue);
										break;
									}
							}
						}
						else
						{
							// A version mismatch throws before any brush data is interpreted.
							throw new ArgumentException();
						}
					}
					finally
					{
						// This cleanup runs on every exit, including the early return for Empty
						// and any parse exception, and it clears the ms field so no stream stays
						// referenced between calls.
						if (_BinaryReader != null)
						{
							_BinaryReader.Close();
							_BinaryReader.Dispose();
							_BinaryReader = null;
						}

						if (ms != null)
						{
							ms.Close();
							ms.Dispose();
							ms = null;
						}
					}
				}
			}

			return _Brush;
		}

		/// <summary>
		/// Gets the image source.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <returns></returns>
		private BitmapImage GetImageSource(string fileName)
		{
			// Cache the file image in memory.
			var image = new BitmapImage();
			// With OnLoad the whole image is decoded during EndInit. Freezing makes the result
			// read-only and usable from threads other than the one that created it. A path that is
			// not absolute becomes a relative Uri.
			image.BeginInit();
			image.UriSource = new Uri(fileName, UriKind.RelativeOrAbsolute);
			image.CacheOption = BitmapCacheOption.OnLoad; // Removes the file lock.
			image.EndInit();

			// Freeze the image for performance.
			if (image.CanFreeze)
			{
				image.Freeze();
			}

			return image;
		}

		/// <summary>
		/// Gets the bitmap image.
		/// </summary>
		/// <param name="sFile">The s file.</param>
		/// <returns></returns>
		private BitmapImage GetBitmapImage(string sFile)
		{
			// Unlike GetImageSource, this passes an open FileStream with CacheOption None, so the
			// stream stays assigned to the image. FileShare.ReadWrite lets the file be opened
			// while other handles have it open for writing.
			BitmapImage image = new BitmapImage();
			image.BeginInit();
			image.StreamSource = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			image.CacheOption = BitmapCacheOption.None;
			image.EndInit();

			// Freeze the image for performance.
			if (image.CanFreeze)
			{
				image.Freeze();
			}

			return image;
		}


		/// <summary>
		/// Creates a bitmap image from a byte array.
		/// </summary>
		/// <param name="byData">The by data.</param>
		/// <returns></returns>
		public BitmapSource GetBitmapImageV2(byte[] byData)
		{
			// Because CacheOption is OnLoad, the pixels are read during EndInit, which is why the
			// stream can be disposed right after it.
			MemoryStream memoryStream = new MemoryStream(byData);

			BitmapImage image = new BitmapImage();
			image.BeginInit();
			image.StreamSource = memoryStream;
			image.CacheOption = BitmapCacheOption.OnLoad;


			image.EndInit();
			image.StreamSource.Dispose();

			// Freeze the image for performance.
			if (image.CanFreeze)
			{
				image.Freeze();
			}

			return image;
		}

		/// <summary>
		/// Gets the image drawing.
		/// </summary>
		/// <param name="sFile">The s file.</param>
		/// <returns></returns>
		private DrawingImage GetImageDrawing(string sFile)
		{
			// Places the file's bitmap at the origin in an ImageDrawing sized to its Width and
			// Height in device-independent units, then wraps that drawing in a DrawingImage so it
			// can serve as an ImageSource.
			BitmapImage bitmapImage = GetBitmapImage(sFile);

			ImageDrawing imageDrawing = new ImageDrawing();
			imageDrawing.ImageSource = bitmapImage;
			imageDrawing.Rect = new Rect(0, 0, bitmapImage.Width, bitmapImage.Height);

			// Freeze the drawing for performance.
			if (imageDrawing.CanFreeze)
			{
				imageDrawing.Freeze();
			}

			DrawingImage drawingImage = new DrawingImage(imageDrawing);

			// Freeze the DrawingImage for performance.
			if (drawingImage.CanFreeze)
			{
				drawingImage.Freeze();
			}

			return drawingImage;
		}

		/// <summary>
		/// Gets the brush.
		/// </summary>
		/// <param name="sFile">The s file.</param>
		/// <returns></returns>
		private ImageBrush GetBrush(string sFile)
		{
			// The Uri is Absolute, so sFile must be a full path; a relative path throws
			// UriFormatException. The image uses the default cache option and is not frozen.
			ImageBrush returnBrush = new ImageBrush();

			returnBrush.ImageSource =
				new BitmapImage(new Uri(sFile, UriKind.Absolute));

			return returnBrush;
		}

		/// <summary>
		/// Gets the brush2.
		/// </summary>
		/// <param name="sFile">The s file.</param>
		/// <returns></returns>
		private BitmapImage GetBrush2(string sFile)
		{
			// The FileStream is disposed when the using block ends, which works because OnLoad
			// makes EndInit read the whole stream first.
			BitmapImage returnBrush = new BitmapImage();

			using (System.IO.FileStream fs = new System.IO.FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				returnBrush.BeginInit();

				returnBrush.CacheOption = BitmapCacheOption.OnLoad;
				returnBrush.StreamSource = fs;

				returnBrush.CreateOptions = BitmapCreateOptions.None;

				returnBrush.EndInit();
			}

			// Freeze the rendering cache for performance.
			if (returnBrush.CanFreeze)
			{
				returnBrush.Freeze();
			}

			return returnBrush;
		}

		/// <summary>
		/// Gets the brush3.
		/// </summary>
		/// <param name="sFile">The s file.</param>
		/// <returns></returns>
		private BitmapImage GetBrush3(string sFile)
		{
			// Loads through an absolute file Uri instead of an open stream. CacheOption and
			// CreateOptions take effect only because they are set between BeginInit and EndInit.
			BitmapImage returnBrush = new BitmapImage();

			returnBrush.BeginInit();
			returnBrush.CacheOption = BitmapCacheOption.OnLoad;
			returnBrush.UriSource = new Uri(sFile, UriKind.Absolute);
			returnBrush.CreateOptions = BitmapCreateOptions.None;
			returnBrush.EndInit();

			// Freeze the rendering cache for performance.
			if (returnBrush.CanFreeze)
			{
				returnBrush.Freeze();
			}

			return returnBrush;
		}

		#region *** WinDropTarget ***
		/// <summary>
		/// Deserialize from ByteArray
		/// </summary>
		/// <param name="byData"></param>
		/// <returns></returns>
		public Brush FromByteArray(byte[] byData)
		{
			// Reads the same layout as the three-argument overload, but decodes bitmaps in memory
			// through _BSC without a temp path. Each gradient or Unknown XAML string must pass
			// IsMediaXaml, otherwise ArgumentException is thrown. Null or empty data, the Empty
			// tag and unhandled tags all return null.
			Brush _Brush = null;

			if (byData != null)
			{
				if (byData.GetLength(0) > 0)
				{
					MemoryStream ms = new MemoryStream(byData);
					BinaryReader _BinaryReader = new BinaryReader(ms, Encoding.UTF8);
					UInt16 nSerivalizationVersion = _BinaryReader.ReadUInt16();

					if (nSerivalizationVersion == SERIALIZATION_VERSION)
					{
						// now read/process object itself
						BrushType _BrushType = (BrushType)_BinaryReader.ReadByte();

						switch (_BrushType)
						{
							case BrushType.Empty:
								{
									break;
								}
							case BrushType.VisualBrush:
								{
									Grid myGrid = new Grid();
									myGrid.MinWidth = 10;
									myGrid.MinHeight = 10;

									VisualBrush myVisBrush = new VisualBrush();
									myVisBrush.Visual = myGrid;
									String sValue = String.Empty;

									int nLength = _BinaryReader.ReadInt16();

									for (int i = 0; i < nLength; i++)
									{
										VisualBrushUIElementType _VisualBrushUIElementType = (VisualBrushUIElementType)_BinaryReader.ReadByte();
										switch (_VisualBrushUIElementType)
										{
											case (VisualBrushUIElementType.Rectangle):
												{
													sValue = BinaryStringConverter.ReadString(_BinaryReader);
													Rectangle rec = (Rectangle)XamlReader.Parse(sValue);
													rec.Name = "Rec1";
													myGrid.Children.Add(rec);

													break;
												}
											case (VisualBrushUIElementType.Bitmap):
												{
													int nLength2 = _BinaryReader.ReadInt32();
													byte[] by2 = new byte[nLength2];
													_BinaryReader.Read(by2, 0, nLength2);


													// Bitmap children are decoded straight from their
													// bytes, so no file is written here.
													BitmapSource bitmapSource = _BSC.FromByteArray(by2);

													Image img = new Image();
													img.Name = "Img1";
													img.Source = bitmapSource;
													myGrid.Children.Add(img);
												}
												break;
										}
									}


									sValue = BinaryStringConverter.ReadString(_BinaryReader);
									myVisBrush.TileMode = (TileMode)Enum.Parse(typeof(TileMode), sValue);

									sValue = BinaryStringConverter.ReadString(_BinaryReader);
									if (!string.IsNullOrEmpty(sValue))
									{
										myVisBrush.Viewport = (Rect)XamlReader.Parse(sValue);
									}

									sValue = BinaryStringConverter.ReadString(_BinaryReader);
									myVisBrush.ViewportUnits = (BrushMappingMode)Enum.Parse(typeof(BrushMappingMode), sValue);

									sValue = BinaryStringConverter.ReadString(_BinaryReader);
									myVisBrush.AlignmentX = (AlignmentX)Enum.Parse(typeof(AlignmentX), sValue);
									sValue = BinaryStringConverter.ReadString(_BinaryReader);
									myVisBrush.AlignmentY = (AlignmentY)Enum.Parse(typeof(AlignmentY), sValue);

									sValue = BinaryStringConverter.ReadString(_BinaryReader);
									myVisBrush.Stretch = (Stretch)Enum.Parse(typeof(Stretch), sValue);

									_Brush = myVisBrush;
									break;
								}
							case BrushType.SolidColorBrush:
								{

									Byte b1 = _BinaryReader.ReadByte();
									Byte b2 = _BinaryReader.ReadByte();
									Byte b3 = _BinaryReader.ReadByte();
									Byte b4 = _BinaryReader.ReadByte();

									SolidColorBrush scb = new SolidColorBrush(Color.FromArgb(b1, b2, b3, b4));
									_Brush = (Brush)scb;

									break;
								}
							case BrushType.LinearGradientBrush:
								{
									String sValue = BinaryStringConverter.ReadString(_BinaryReader);
									// The check runs before XamlReader.Parse, so XAML that fails
									// it is never parsed.
									if (!IsMediaXaml(sValue))
									{
										throw new ArgumentException();
									}
									_Brush = ((LinearGradientBrush)XamlReader.Parse(sValue));
									break;
								}
							case BrushType.RadialGradientBrush:
								{
									String sValue = BinaryStringConverter.ReadString(_BinaryReader);
									if (!IsMediaXaml(sValue))
									{
										throw new ArgumentException();
									}
									_Brush = (RadialGradientBrush)XamlReader.Parse(sValue);
									break;
								}
							case BrushType.ImageBrush:
								{
									int nLength = _BinaryReader.ReadInt32();
									byte[] by = new byte[nLength];
									_BinaryReader.Read(by, 0, nLength);

									BitmapSource bitmapSource = _BSC.FromByteArray(by);
									_Brush = new ImageBrush(bitmapSource);

									break;
								}
							case BrushType.Unknown:
								{
									String sValue = BinaryStringConverter.ReadString(_BinaryReader);
									if (!IsMediaXaml(sValue))
									{
										throw new ArgumentException();
									}
									_Brush = (Brush)XamlReader.Parse(sValue);
									break;
								}
						}
					}
					else
					{
						throw new ArgumentException();
					}
				}
			}

			return _Brush;
		}

		/// <summary>
		/// Checks that the XAML only contains System.Windows.Media freezables without markup extensions.
		/// </summary>
		private static bool IsMediaXaml(string sXaml)
		{
			// Returns true only if every element is in the WPF presentation namespace and names a
			// Freezable type in System.Windows.Media, in the assembly that defines Brush. For
			// example, a LinearGradientBrush with GradientStop children passes, while a Rectangle
			// element fails because Rectangle lives in System.Windows.Shapes. Malformed XML makes
			// XmlReader throw XmlException rather than return false.
			const string sPresentationNs = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
			const string sXmlnsNs = "http://www.w3.org/2000/xmlns/";
			// DTDs are prohibited and no resolver is set, so the reader neither processes DTD
			// entities nor fetches external resources.
			XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
			using (XmlReader reader = XmlReader.Create(new StringReader(sXaml), settings))
			{
				while (reader.Read())
				{
					if (reader.NodeType != XmlNodeType.Element)
					{
						continue;
					}
					if (reader.NamespaceURI != sPresentationNs)
					{
						return false;
					}
					// Property elements such as LinearGradientBrush.GradientStops are checked by
					// the part before the dot, here LinearGradientBrush.
					string sTypeName = reader.LocalName.Split('.')[0];
					Type type = typeof(Brush).Assembly.GetType("System.Windows.Media." + sTypeName, false);
					if (type == null || !typeof(Freezable).IsAssignableFrom(type))
					{
						return false;
					}
					while (reader.MoveToNextAttribute())
					{
						// xmlns declarations are allowed. Any other prefixed attribute, such as
						// x:Name or x:Key, has a non-empty namespace and makes the check fail.
						if (reader.NamespaceURI == sXmlnsNs)
						{
							continue;
						}
						if (reader.NamespaceURI.Length > 0)
						{
							return false;
						}
						string sAttr = reader.Value.TrimStart();
						// A value starting with { is a markup extension such as {StaticResource},
						// while {} is the XAML escape for a literal brace, so those values pass.
						// Leading whitespace is trimmed before the test.
						if (sAttr.StartsWith("{") && !sAttr.StartsWith("{}"))
						{
							return false;
						}
					}
					// Moves the reader from the attributes back to the element node before Read
					// advances.
					reader.MoveToElement();
				}
			}
			return true;
		}

		/// <summary>
		/// Retrieves the original image from byte array.
		/// </summary>
		/// <param name="byData">The by data.</param>
		/// <param name="sFile">The s file.</param>
		/// <returns></returns>
		public static System.Windows.Controls.Image RetrieveOriginalImageFromByteArray(byte[] byData, string sFile)
		{
			// Extracts the bitmap from a serialized VisualBrush. Each Image child's bytes are
			// written to sFile and turned into an Image named Img1, so with several image children
			// the last one wins. Every other brush type returns null, as do null or zero-length
			// data; a version mismatch throws ArgumentException.
			System.Windows.Controls.Image img = null;

			if (byData != null)
			{
				if (byData.GetLength(0) > 0)
				{
					MemoryStream ms = new MemoryStream(byData);
					BinaryReader _BinaryReader = new BinaryReader(ms, Encoding.UTF8);
					UInt16 nSerivalizationVersion = _BinaryReader.ReadUInt16();

					if (nSerivalizationVersion == SERIALIZATION_VERSION)
					{
						// now read/process object itself
						BrushType _BrushType = (BrushType)_BinaryReader.ReadByte();

						switch (_BrushType)
						{
							case BrushType.Empty:
								{
									break;
								}
							case BrushType.VisualBrush:
								{
									int nLength = _BinaryReader.ReadInt16();

									for (int i = 0; i < nLength; i++)
									{
										VisualBrushUIElementType _VisualBrushUIElementType = (VisualBrushUIElementType)_BinaryReader.ReadByte();

										switch (_VisualBrushUIElementType)
										{

											case (VisualBrushUIElementType.Rectangle):
												{
													// The Rectangle's XAML is read and discarded only to
													// move the reader on to the next child's tag.
													string sValue = BinaryStringConverter.ReadString(_BinaryReader);

													break;
												}
											case (VisualBrushUIElementType.Bitmap):
												{
													int nLength2 = _BinaryReader.ReadInt32();
													byte[] by2 = new byte[nLength2];
													_BinaryReader.Read(by2, 0, nLength2);

													FileWriter.WriteBinary(sFile, by2);

													PngBitmapSourceFunctions pngB = new PngBitmapSourceFunctions();
													BitmapSource bitmapSource = pngB.FromByteArray(by2, "TODO");
													img = new System.Windows.Controls.Image();
													img.Name = "Img1";
													img.Source = bitmapSource;

													break;
												}
											default:
												{
													SimpleTrace.Info("default");
													break;
												}
										}
									}

									break;
								}
							case BrushType.SolidColorBrush:
								{
									break;
								}
							case BrushType.LinearGradientBrush:
								{
									break;
								}
							case BrushType.RadialGradientBrush:
								{
									break;
								}
							case BrushType.ImageBrush:
								{


									break;
								}
							case BrushType.Unknown:
								{
									break;
								}
						}


					}
					else
					{
						throw new ArgumentException();
					}
				}
			}

			return img;
		}
		#endregion *** WinDropTarget ***
	}
}
