using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace NationalInstruments.iPXI
{
    /// <summary>
    /// Retrieves Images from the Resources folder.
    /// </summary>
    public class Images
    {
        #region Constructors

        // Prevent Instantiation.
        private Images()
        {
        }

        #endregion Constructors

        #region Public Static Methods

        /// <summary>
        /// Gets the image for the specified resource name.
        /// </summary>
        /// <param name="name">Name of the resource.</param>
        /// <returns>A BitmapImage of the requested images or null if resource with the specified name can not be found.</returns>
        public static BitmapImage GetResource(string name)
        {
            // Only IOException is turned into null. Any other exception from resolving the
            // resource reaches the caller.
            StreamResourceInfo info;
            try
            {
                info = Application.GetResourceStream(ResourceHelpers.MakeResourceUri(typeof(Images), name));
            }
            catch (System.IO.IOException)
            {
                return null;
            }

            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = info.Stream;
            image.EndInit();
            // Freezing makes the bitmap read-only, so it can be shared and used from threads other
            // than the one that built it.
            image.Freeze();
            return image;
        }

        #endregion Public Static Methods

        #region Public Properties

        /// <summary>
        /// Gets the Splash Image for the application.
        /// </summary>
        /// <value>The Splash Image.</value>
        public static BitmapImage SplashScreenImage
        {
            // Each get reads and decodes the resource again. Nothing is cached, so callers get a
            // new instance every time.
            get { return Images.GetResource(SplashScreenImageSource); }
        }
        /// <summary>
        /// Gets the RFSigAn icon image.
        /// </summary>
        /// <value>The RFSigAn Image.</value>
        public static BitmapImage niRFSigAn
        {
            // Same as SplashScreenImage: a new decode on each access, and null if the resource
            // stream cannot be opened.
            get { return Images.GetResource(niRFSigAnSource); }
        }

        #endregion Public Properties

        #region Constant Definitions

        public const string SplashScreenImageSource = "resources/images/splashscreenimage.png";
        public const string niRFSigAnSource = "resources/images/nirfsigan.ico";

        #endregion Constant Definitions
    }
}
