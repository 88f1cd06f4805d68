/*
 * Helpers for the brush editor's pickers. Custom solid colours and custom gradients are stored in
 * two text files under the program data folder, one entry per line. Each read or append creates
 * its file first if it is missing, and an append reads every line and writes the whole file back
 * with the new entry last. Gradients are kept in a fixed-width text form that
 * ChangeGradientToString writes and GenerateGradientBrush reads, with HexToRgb decoding the stop
 * colours. Other helpers pick an unused file name, sample a screen pixel and decode an image from
 * an in-memory copy of a file.
 */
using Sydefen.Definitions.Paths;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Sydefen.Editors.BrushEditor.Utils
{
    public class Utils
    {
        public static object ImageConverters { get; private set; }

        static string SolidBrushFileName = "SolidColorPaletteList.txt";
        static string GradientBrushFileName = "GradientColorPaletteList.txt";

        public static System.Windows.Media.Color HexToRgb(string hexRgbColor)
        {
            System.Windows.Media.Color convertedColor = new System.Windows.Media.Color();

            // Expects "#AARRGGBB": the two hex digits at indexes 1, 3, 5 and 7 give A, R, G and B,
            // and the first character is not checked. Example: "#FF102030" gives A 255, R 16, G
            // 32, B 48; a shorter string throws.
            string value = hexRgbColor.Substring(1, 2);
            int Code = int.Parse(value, System.Globalization.NumberStyles.HexNumber);
            convertedColor.A = System.Convert.ToByte(Code);

            value = hexRgbColor.Substring(3, 2);
            Code = int.Parse(value, System.Globalization.NumberStyles.HexNumber);
            convertedColor.R = System.Convert.ToByte(Code);

            value = hexRgbColor.Substring(5, 2);
            Code = int.Parse(value, System.Globalization.NumberStyles.HexNumber);
            convertedColor.G = System.Convert.ToByte(Code);

            value = hexRgbColor.Substring(7, 2);
            Code = int.Parse(value, System.Globalization.NumberStyles.HexNumber);
            convertedColor.B = System.Convert.ToByte(Code);
            return convertedColor;
        }

        /// <summary>
        /// This function fills the colorpicker with the knowncolors and the user defined colors.
        /// The user defined colors are read from the solid color palette file in the program data folder.
        /// </summary>
        public static List<string> FillCustomColors()
        {
            List<string> customColors = new List<string>();

            string fileName = Path.Combine(PathDef.ProgramDataPath, SolidBrushFileName);

            try
            {
                if (!File.Exists(fileName)) CreateFile(fileName);
                if (File.Exists(fileName))
                {
                    // Keeps KnownColor names that are not SystemColors properties, so "AliceBlue"
                    // is listed while "ActiveBorder" is not; the file's lines follow, unchanged.
                    string[] knownColorNames = Enum.GetNames(typeof(System.Drawing.KnownColor));
                    string[] systemColorNames = new string[typeof(System.Drawing.SystemColors).GetProperties().Length];
                    int i1 = 0;
                    foreach (MemberInfo member in typeof(System.Drawing.SystemColors).GetProperties())
                    {
                        systemColorNames[i1++] = member.Name;
                    }
                    foreach (string knownColor in knownColorNames)
                    {
                        if (Array.IndexOf(systemColorNames, knownColor) < 0)
                        {
                            customColors.Add(knownColor);
                        }
                    }

                    string[] customColorsFromFile = File.ReadAllLines(fileName);
                    foreach (string customColor in customColorsFromFile)
                    {
                        customColors.Add(customColor);
                    }
                }
            }
            catch (Exception)
            {
                //ignore
            }

            // On any error the list collected so far is returned, possibly empty.
            return customColors;
        }

        public static bool AddToCustomColors(string colorString)
        {
            bool added = false;
            try
            {
                string fileName = Path.Combine(PathDef.ProgramDataPath, SolidBrushFileName);
                if (!File.Exists(fileName)) CreateFile(fileName);

                if (File.Exists(fileName))
                {
                    string[] customColorsFromFile = File.ReadAllLines(fileName);

                    // The file's lines are copied into an array one longer, the new colour is
                    // placed last and the whole file is rewritten; a colour already present is
                    // appended again.
                    string[] pattern = new string[customColorsFromFile.Length + 1];
                    for (int i = 0; i < customColorsFromFile.Length; i++)
                    {
                        pattern[i] = customColorsFromFile[i];
                    }
                    pattern[customColorsFromFile.Length] = colorString;

                    File.WriteAllLines(fileName, pattern);
                    added = true;
                }
            }
            catch (Exception)
            {
                //ignore
            }

            // True only when the rewrite finished; any exception is swallowed and gives false.
            return added;
        }

        /// <summary>
        /// Creates an empty file
        /// </summary>
        /// <param name="sFile">file name</param>
        private static void CreateFile(string sFile)
        {
            FileStream f = null;
            try
            {
                // File.Create makes an empty file, or empties an existing one; closing it at once
                // frees the file for the reads and writes that follow.
                f = File.Create(sFile);
            }
            finally
            {
                f.Close();
            }
        }

        /// <summary>
        /// This function fills the gradientpicker of the gradientpickerwindow.
        /// The user defined gradients are read from the gradient palette file in the program data folder.
        /// </summary>
        public static List<System.Windows.Media.Brush> FillCustomGradientColors()
        {
            List<System.Windows.Media.Brush> customColors = new List<System.Windows.Media.Brush>();

            string fileName = Path.Combine(PathDef.ProgramDataPath, GradientBrushFileName);
            // There is no try block here, so a file error reaches the caller, unlike the solid
            // colour list.
            if (!File.Exists(fileName)) CreateFile(fileName);

            if (File.Exists(fileName))
            {
                string[] customColorsFromFile = File.ReadAllLines(fileName);
                foreach (string customColor in customColorsFromFile)
                {
                    // A line that does not parse adds a null entry rather than being skipped.
                    customColors.Add((System.Windows.Media.Brush)GenerateGradientBrush(customColor));
                }
            }

            return customColors;
        }

        /// <summary>
        /// Line layout: an 8-character stop count, then start X, start Y, end X and end Y at 8
        /// characters each, then per stop an 8-character offset and a 9-character "#AARRGGBB"
        /// colour, so two stops take 40 + 2 × 17 = 74 characters. Numbers are parsed with the
        /// current culture, matching how ChangeGradientToString formats them. Any parse or length
        /// error returns null.
        /// </summary>
        public static System.Windows.Media.GradientBrush GenerateGradientBrush(string colorString)
        {
            System.Windows.Media.GradientBrush returnBrush;
            int i = 0;

            try
            {
                int amount = Int32.Parse(colorString.Substring(i, 8));
                i += 8;

                double startPointX = Double.Parse(colorString.Substring(i, 8));
                i += 8;

                double startPointY = Double.Parse(colorString.Substring(i, 8));
                i += 8;

                double endPointX = Double.Parse(colorString.Substring(i, 8));
                i += 8;

                double endPointY = Double.Parse(colorString.Substring(i, 8));
                i += 8;

                GradientStopCollection data = new GradientStopCollection();
                for (int a = 0; a < amount; a++)
                {
                    GradientStop gradientStop = new GradientStop();
                    gradientStop.Offset = Double.Parse(colorString.Substring(i, 8));
                    i += 8;
                    gradientStop.Color = HexToRgb(colorString.Substring(i, 9));
                    i += 9;
                    data.Add(gradientStop);
                }

                // The 32 characters after the count are the four coordinates; all zeros marks a
                // radial brush and the coordinates are dropped, so a linear brush whose four
                // coordinates are all written as zero also comes back radial.
                if (colorString.Substring(8, 32).Equals("00000000000000000000000000000000"))
                {
                    returnBrush = new RadialGradientBrush(data);
                }
                else
                {
                    System.Windows.Point startPoint = new System.Windows.Point(startPointX, startPointY);
                    System.Windows.Point endPoint = new System.Windows.Point(endPointX, endPointY);

                    returnBrush = new LinearGradientBrush(data, startPoint, endPoint);
                }
            }
            catch (Exception)
            {
                returnBrush = null;
            }

            return returnBrush;
        }

        /// <summary>
        /// This functions adds a gradientbrush to the existing user defined gradientpicker colors
        /// </summary>
        /// <param name="gradientBrush">The gradient value to be added</param>
        public static bool AddToCustomGradientColors(System.Windows.Media.GradientBrush gradientBrush)
        {
            bool added = false;
            try
            {
                string fileName = Path.Combine(PathDef.ProgramDataPath, GradientBrushFileName);
                if (!File.Exists(fileName)) CreateFile(fileName);

                if (File.Exists(fileName))
                {
                    string[] customColorsFromFile = File.ReadAllLines(fileName);
                    string[] pattern = new string[customColorsFromFile.Length + 1];

                    for (int i = 0; i < customColorsFromFile.Length; i++)
                    {
                        pattern[i] = customColorsFromFile[i];
                    }

                    pattern[customColorsFromFile.Length] = ChangeGradientToString(gradientBrush);

                    File.WriteAllLines(fileName, pattern);

                    added = true;
                }
            }
            catch (Exception)
            {
                //ignore
            }
            return added;
        }

        /// <summary>
        /// Builds the line that GenerateGradientBrush reads; any brush that is not exactly a
        /// LinearGradientBrush gets the 32 zeros. It returns an empty string on error, which
        /// AddToCustomGradientColors still appends.
        /// </summary>
        private static string ChangeGradientToString(System.Windows.Media.GradientBrush gradientBrush)
        {
            try
            {
                string stringColor = "";
                //preparing the number of gradientstops
                GradientStopCollection gradientStops = gradientBrush.GradientStops;
                stringColor += ResizeString(gradientStops.Count.ToString());

                if (gradientBrush.GetType().ToString().Equals("System.Windows.Media.LinearGradientBrush"))
                {
                    LinearGradientBrush lgb = (LinearGradientBrush)gradientBrush;
                    stringColor += ResizeCoordinate(lgb.StartPoint.X);
                    stringColor += ResizeCoordinate(lgb.StartPoint.Y);
                    stringColor += ResizeCoordinate(lgb.EndPoint.X);
                    stringColor += ResizeCoordinate(lgb.EndPoint.Y);
                }
                else
                {   // when a radialgradientbrush is selected these zero's are used to identify the brush type
                    stringColor += "00000000000000000000000000000000";
                }

                foreach (GradientStop gradientStop in gradientStops)
                {
                    // Offsets are rounded to 6 decimals and left-padded, so 0.5 becomes
                    // "000000.5"; an sRGB colour's text is already 9 characters, such as
                    // "#FF102030", so padding leaves it as it is.
                    stringColor += ResizeString(Math.Round(gradientStop.Offset, 6).ToString());
                    stringColor += ResizeString(gradientStop.Color.ToString());
                }

                return stringColor;
            }
            catch (Exception)
            {
                return "";
            }
        }

        private static string ResizeCoordinate(double value)
        {
            string str = value.ToString();
            // Drops decimals, from 6 down to 0, until the text fits in 8 characters: 0.123456789
            // is 11 characters at first and becomes "0.123457" at 6 decimals. A value that needs
            // more than 8 characters at 0 decimals stays longer.
            for (int digits = 6; digits >= 0 && str.Length > 8; digits--)
            {
                str = Math.Round(value, digits).ToString();
            }

            string sign = NumberFormatInfo.CurrentInfo.NegativeSign;
            // A negative value keeps its sign first and is zero-padded after it, so -0.5 becomes
            // "-00000.5", which Double.Parse reads back as -0.5.
            if (str.StartsWith(sign, StringComparison.Ordinal))
            {
                return sign + str.Substring(sign.Length).PadLeft(8 - sign.Length, '0');
            }

            return ResizeString(str);
        }

        /// <summary>
        /// Left-pads with zeros to 8 characters; strings of 8 or more characters come back
        /// unchanged.
        /// </summary>
        private static string ResizeString(string str)
        {
            int amountOfPositions = str.Length;

            for (int i = amountOfPositions; i < 8; i++)
            {
                str = "0" + str;
            }

            return str;
        }

        /// <summary>
        /// Tries name1 to name150 with the original extension in folder and returns the first file
        /// name, without the folder, that does not exist there, or "" if all 150 exist. Example:
        /// "sky.png" with only "sky1.png" present gives "sky2.png".
        /// </summary>
        public static string CreateNewFileName(string folder, string ExistingFileName)
        {
            string Extension = Path.GetExtension(ExistingFileName);
            string name = Path.GetFileNameWithoutExtension(ExistingFileName);

            // We need to find a target file that does not exist
            for (int i = 1; i <= 150; i++)
            {
                if (!File.Exists(Path.Combine(folder, name + i.ToString() + Extension)))
                    return (name + i.ToString() + Extension);
            }

            return "";
        }

        /// <summary>
        /// Gets the color of pixel on the screen at a given position
        /// </summary>
        /// <param name="position">The position on the screen where color is to be determined</param>
        public static System.Windows.Media.Color GetPixel(System.Drawing.Point position)
        {
            // Copies the single screen pixel at position into a 1×1 bitmap and reads it back;
            // position is in screen pixel coordinates.
            using (System.Drawing.Bitmap bmp = new Bitmap(1, 1))
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bmp))
                {
                    graphics.CopyFromScreen(position, new System.Drawing.Point(0, 0), new System.Drawing.Size(1, 1));
                }
                System.Drawing.Color pixelColor = bmp.GetPixel(0, 0);
                return System.Windows.Media.Color.FromArgb(pixelColor.A, pixelColor.R, pixelColor.G, pixelColor.B);
            }
        }

        public static BitmapImage GetBitmapImageByMemoryStream(string sFile, int Width = -1, int Height = -1)
        {
            BitmapImage imgReturn = null;

            FileInfo fi = new FileInfo(sFile);

            // The whole file is read into memory with FileShare.ReadWrite, so a file another
            // process has open for writing can still be read, and decoding from the copy leaves no
            // handle on the file.
            byte[] bImageData = new byte[fi.Length];
            using (FileStream fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (BinaryReader br = new BinaryReader(fs))
                {
                    br.Read(bImageData, 0, (int)(fi.Length));
                }
            }

            imgReturn = new BitmapImage();
            imgReturn.BeginInit();
            imgReturn.StreamSource = new MemoryStream(bImageData);
            imgReturn.CacheOption = BitmapCacheOption.None;
            imgReturn.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
            imgReturn.EndInit();

            // Freezing, when allowed, makes the image read-only so it can be used from threads
            // other than the one that created it.
            if (imgReturn.CanFreeze) imgReturn.Freeze();

            return imgReturn;
        }
    }
}
