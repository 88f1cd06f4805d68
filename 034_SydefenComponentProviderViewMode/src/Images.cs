/*
 * Loads a named image embedded in the executing assembly and returns it as a Bitmap. The assembly
 * is looked up once and kept in a static field. Each call opens a fresh resource stream, and a
 * name with no matching resource raises MissingManifestResourceException carrying that name.
 */
using System.Drawing;
using System.Reflection;
using System.IO;


namespace Sydefen.ComponentProvider.ViewModelVisible
{
    using System.Drawing;
    using System.Reflection;
    using System.IO;


    public class Images
    {
        #region Fields (2) 

        private static Assembly _Ass;


        private static Stream _imageStream;



        #endregion Fields 

        #region Methods (1) 

        // Public Methods (1) 

        public static Image GetImage(string sImage)
        {
            if (_Ass == null)
            {
                _Ass = Assembly.GetExecutingAssembly();
            }
            // The full resource name is the fixed namespace prefix plus the argument, so
            // "Logo.png" is looked up as
            // "Sydefen.ComponentProvider.ViewModelVisible.Images.Logo.png".
            _imageStream = _Ass.GetManifestResourceStream(
                "Sydefen.ComponentProvider.ViewModelVisible.Images." + sImage);
            if (_imageStream != null)
            {
                Image _image = new Bitmap(_imageStream);
                return _image;
            }
            else
            {
                throw new System.Resources.
                    MissingManifestResourceException(sImage);
            }

        }

        #endregion Methods 


     }
}
