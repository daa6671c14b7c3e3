/*
 * One shared instance holding the splash image path and image grid width.
 */
namespace Calabash.Dialog.Model
{
    public class SplashViewModel
    {
        #region Singleton pattern

        private static SplashViewModel _instance;

        #endregion

        public int ImageGridWidth { get; set; }

        public string ImagePath { get; set; } 

        /// <summary>
        /// Created on first call, after which the same instance is always returned.
        /// </summary>
        public static SplashViewModel Instance()
        {
            if (_instance == null)
            {
                _instance = new SplashViewModel();
            }
            return _instance;
        }
    }
}
