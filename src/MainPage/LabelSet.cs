/*
 * Paints WPF elements with an image loaded from a URI and keeps two groups of static boolean
 * flags. The BackGround overloads wrap the image in an ImageBrush for the element's Background.
 * The Image overload instead sets the element's Source. The flags live in shared static fields
 * that only the two bulk setters at the end write.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MainPage
{
    static class LabelSet
    {
        #region Funct Button Start
        /// <summary>
        /// One flag per page, all overwritten together by Page_Select and read through the static
        /// fields.
        /// </summary>
        internal static bool Page1S, Page2S, Page3S, Page4S, Page5S, Page6S;

        /// <summary>
        /// Eight flags, all overwritten together by Button_Select.
        /// </summary>
        internal static bool B1C, B2C, B3C, B4C, B5C, B6C, B7C, B8C;
        #endregion

        #region Funct BackGround
        /// <summary>
        /// Label overload: the same image brush as the others, plus the foreground colour LC.
        /// </summary>
        internal static void BackGround(Label Control, System.Uri Source, SolidColorBrush LC)
        {
            ImageBrush Img = new ImageBrush();
            try
            {
                // A null Source makes the BitmapImage constructor throw before any property is
                // assigned, so the control keeps its previous background and foreground. Only
                // ArgumentNullException is caught; any other load failure propagates to the
                // caller.
                Img.ImageSource = new BitmapImage(Source);
                Control.Background = Img;
                Control.Foreground = LC;
                Img = null;
            }
            catch (System.ArgumentNullException)
            {
                // MessageBox.Show takes the text first and the caption second, so "Error" is the
                // message and "Test" is the window title.
                MessageBox.Show("Error", "Test");
            }
        }

        internal static void BackGround(Window Control, System.Uri Source)
        {
            ImageBrush Img = new ImageBrush();
            try
            {
                Img.ImageSource = new BitmapImage(Source);
                Control.Background = Img;
                Img = null;
            }
            catch (System.ArgumentNullException)
            {
                MessageBox.Show("Error", "Test");
            }
        }

        /// <summary>
        /// Image has no background brush to set here, so the bitmap goes straight into Source; a
        /// null Source leaves the old picture in place.
        /// </summary>
        internal static void BackGround(Image Control, System.Uri Source)
        {
            try
            {
                Control.Source = new BitmapImage(Source);
            }
            catch (System.ArgumentNullException)
            {
                MessageBox.Show("Error", "Test");
            }
        }

        internal static void BackGround(Slider Control, System.Uri Source)
        {
            ImageBrush Img = new ImageBrush();
            try
            {
                Img.ImageSource = new BitmapImage(Source);
                Control.Background = Img;
                Img = null;
            }
            catch (System.ArgumentNullException)
            {
                MessageBox.Show("Error", "Test");
            }
        }

        internal static void BackGround(ComboBox Control, System.Uri Source)
        {
            ImageBrush Img = new ImageBrush();
            try
            {
                Img.ImageSource = new BitmapImage(Source);
                Control.Background = Img;
                Img = null;
            }
            catch (System.ArgumentNullException)
            {
                MessageBox.Show("Error", "Test");
            }
        }

        internal static void BackGround(RadioButton Control, System.Uri Source)
        {
            ImageBrush Img = new ImageBrush();
            try
            {
                Img.ImageSource = new BitmapImage(Source);
                Control.Background = Img;
                Img = null;
            }
            catch (System.ArgumentNullException)
            {
                MessageBox.Show("Error", "Test");
            }
        }

        /// <summary>
        /// TextBox has two overloads; this one also sets the foreground to LC, while the one below
        /// changes only the background.
        /// </summary>
        internal static void BackGround(TextBox Control, System.Uri Source, SolidColorBrush LC)
        {
            ImageBrush Img = new ImageBrush();
            try
            {
                Img.ImageSource = new BitmapImage(Source);
                Control.Background = Img;
                Control.Foreground = LC;
                Img = null;
            }
            catch (System.ArgumentNullException)
            {
                MessageBox.Show("Error", "Test");
            }
        }

        internal static void BackGround(TextBox Control, System.Uri Source)
        {
            ImageBrush Img = new ImageBrush();
            try
            {
                Img.ImageSource = new BitmapImage(Source);
                Control.Background = Img;
                Img = null;
            }
            catch (System.ArgumentNullException)
            {
                MessageBox.Show("Error", "Test");
            }
        }

        internal static void BackGround(TextBlock Control, System.Uri Source)
        {
            ImageBrush Img = new ImageBrush();
            try
            {
                Img.ImageSource = new BitmapImage(Source);
                Control.Background = Img;
                Img = null;
            }
            catch (System.ArgumentNullException)
            {
                MessageBox.Show("Error", "Test");
            }
        }
        #endregion

        #region Funct Page_Select
        /// <summary>
        /// Every call replaces all six page flags, and nothing checks that exactly one is true. For
        /// example, Page_Select(false, true, false, false, false, false) leaves only Page2S set,
        /// and passing all false clears every page.
        /// </summary>
        internal static void Page_Select(bool P1, bool P2, bool P3, bool P4, bool P5, bool P6)
        {
            Page1S = P1;
            Page2S = P2;
            Page3S = P3;
            Page4S = P4;
            Page5S = P5;
            Page6S = P6;
        }
        #endregion

        #region Funct Button_Select
        /// <summary>
        /// Works like Page_Select for the eight button flags: P1 goes to B1C through P8 to B8C, and
        /// any earlier values are discarded.
        /// </summary>
        internal static void Button_Select(bool P1, bool P2, bool P3, bool P4, bool P5, bool P6, bool P7, bool P8)
        {
            B1C = P1;
            B2C = P2;
            B3C = P3;
            B4C = P4;
            B5C = P5;
            B6C = P6;
            B7C = P7;
            B8C = P8;
        }
        #endregion
    }
}
