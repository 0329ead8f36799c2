/*
 * Holds the application's theme as public static fields. It keeps fixed colour families, each a
 * base colour plus N, O, P and D variants, and a set of active button and title colours that
 * SetStyle copies from one family. SetStyle also picks a background image path from the category
 * and sets the dialog and wait image paths. KPushLabel reads K_STYE_BUTTON_NORMAL and
 * K_STYE_BUTTON_OVER each time it repaints, so SetStyle has to run before a repaint for the new
 * family to show. Most colour fields are built through getRGBColor, which splits a 24-bit hex
 * value into bytes.
 */
using System;
using System.Windows.Media;
using System.Drawing;

namespace CustomControls
{
    /// <summary>
    /// Process-wide theme state. SetStyle mutates these static fields, so controls that read them
    /// afterwards pick up the new family colours; brushes already built keep the old values.
    /// </summary>
    public static class KStyle
    {
        /// <summary>
        /// Stores a pack URI path string, not a loaded image. It is null until SetStyle runs, and
        /// from then on it is chosen by the category.
        /// </summary>
        public static string K_BACK_IMAGE = null;
        /// <summary>
        /// Null until the first SetStyle call, which sets it together with K_MESSAGE_WAIT_IMAGE.
        /// </summary>
        public static string K_MESSAGE_DIALOG_IMAGE = null;
        public static string K_MESSAGE_WAIT_IMAGE = null;
        /// <summary>
        /// A System.Drawing bitmap rather than a WPF ImageSource. SetStyle never assigns it, so it
        /// stays null unless it is set directly.
        /// </summary>
        public static Bitmap K_TITLE_ICON = null;
        /// <summary>
        /// Chooses the background corner image in SetStyle; values are matched by name, not by
        /// number.
        /// </summary>
        public enum K_CATEGORY
        {
            CONTROL = 0,
            /// <summary>
            /// Implicit numbering continues from CONTROL, so MARKETING is 1, CONFIGURATION 2 and
            /// INTERNAL 3.
            /// </summary>
            MARKETING,
            CONFIGURATION,
            INTERNAL
        };
        /// <summary>
        /// AMPLIFIERS, CONVERTERS, CONNECTORS, ROOM and RACK have no case in SetStyle, so they
        /// leave the button and title colours as they were.
        /// </summary>
        public enum K_STYLES { DEFAULT, AMPLIFIERS, SWITCHERS, CONTROLS, CONVERTERS, REPEATERS, AV_PRODUCTS, SCALERS, CONNECTORS, ROOM, RACK };
        /// <summary>
        /// SetStyle never reassigns these fixed colours. It only changes the K_STYE_BUTTON_NORMAL,
        /// OVER, PRESSED and DISABLE fields, K_TITLE_BACK_COLOR and the image paths.
        /// </summary>
        public static System.Windows.Media.Color K_STYLE_BORDER = getRGBColor(0xdbdcde);
        public static System.Windows.Media.Color K_STYLE_BUTTON_SHADOW = getRGBColor(0x999999);
        public static System.Windows.Media.Color K_STYLE_ERROR_COLOR = getRGBColor(0xa90231);
        // Button colors
        public static System.Windows.Media.Color K_STYLE_BUTTON_SHADOW_LINE = getRGBColor(0xda, 0x999999);
        /// <summary>
        /// Same grey as K_STYLE_BUTTON_SHADOW_LINE, but with alpha 0x3f instead of 0xda, so it
        /// draws much fainter.
        /// </summary>
        public static System.Windows.Media.Color K_STYLE_BUTTON_SHADOW_OUTLINE = getRGBColor(0x3f, 0x999999);
        /// <summary>
        /// SetStyle copies a family's N, O, P and D variants into the active normal, over, pressed
        /// and disable fields, and its base colour into the title colour. In this default family
        /// the base equals P, while in every other family it equals N.
        /// </summary>
        public static System.Windows.Media.Color K_STYLE_COLOR_DEFAULT = getRGBColor(0x5f6063);
        public static System.Windows.Media.Color K_STYLE_COLOR_DEFAULT_N = getRGBColor(0x949599);
        public static System.Windows.Media.Color K_STYLE_COLOR_DEFAULT_O = getRGBColor(0xb8b9bc);
        public static System.Windows.Media.Color K_STYLE_COLOR_DEFAULT_P = getRGBColor(0x5f6063);
        /// <summary>
        /// Every family's D variant is 0xcccccc, so K_STYE_BUTTON_DISABLE ends up the same
        /// whichever style is chosen.
        /// </summary>
        public static System.Windows.Media.Color K_STYLE_COLOR_DEFAULT_D = getRGBColor(0xcccccc);

        public static System.Windows.Media.Color K_STYLE_COLOR_SWITHER = getRGBColor(0x9b579a);
        public static System.Windows.Media.Color K_STYLE_COLOR_SWITHER_N = getRGBColor(0x9b579a);
        public static System.Windows.Media.Color K_STYLE_COLOR_SWITHER_O = getRGBColor(0xbd91bc);
        public static System.Windows.Media.Color K_STYLE_COLOR_SWITHER_P = getRGBColor(0x643863);
        public static System.Windows.Media.Color K_STYLE_COLOR_SWITHER_D = getRGBColor(0xcccccc);

        public static System.Windows.Media.Color K_STYLE_COLOR_SCALER = getRGBColor(0x969d14);
        public static System.Windows.Media.Color K_STYLE_COLOR_SCALER_N = getRGBColor(0x969d14);
        public static System.Windows.Media.Color K_STYLE_COLOR_SCALER_O = getRGBColor(0xb0b54f);
        public static System.Windows.Media.Color K_STYLE_COLOR_SCALER_P = getRGBColor(0xcbce8a);
        public static System.Windows.Media.Color K_STYLE_COLOR_SCALER_D = getRGBColor(0xcccccc);

        public static System.Windows.Media.Color K_STYLE_COLOR_AV_PRODUCTS = getRGBColor(0x165c35);
        public static System.Windows.Media.Color K_STYLE_COLOR_AV_PRODUCTS_N = getRGBColor(0x165c35);
        public static System.Windows.Media.Color K_STYLE_COLOR_AV_PRODUCTS_O = getRGBColor(0x67947b);
        public static System.Windows.Media.Color K_STYLE_COLOR_AV_PRODUCTS_P = getRGBColor(0x003300);
        public static System.Windows.Media.Color K_STYLE_COLOR_AV_PRODUCTS_D = getRGBColor(0xcccccc);

        public static System.Windows.Media.Color K_STYLE_COLOR_CONTROL = getRGBColor(0x00519c);
        public static System.Windows.Media.Color K_STYLE_COLOR_CONTROL_N = getRGBColor(0x00519c);
        public static System.Windows.Media.Color K_STYLE_COLOR_CONTROL_O = getRGBColor(0x598dbe);
        public static System.Windows.Media.Color K_STYLE_COLOR_CONTROL_P = getRGBColor(0x003456);
        public static System.Windows.Media.Color K_STYLE_COLOR_CONTROL_D = getRGBColor(0xcccccc);

        public static System.Windows.Media.Color K_STYLE_COLOR_REPEATER = getRGBColor(0x008c7f);
        public static System.Windows.Media.Color K_STYLE_COLOR_REPEATER_N = getRGBColor(0x008c7f);
        public static System.Windows.Media.Color K_STYLE_COLOR_REPEATER_O = getRGBColor(0x40a99f);
        public static System.Windows.Media.Color K_STYLE_COLOR_REPEATER_P = getRGBColor(0x80c6bf);
        public static System.Windows.Media.Color K_STYLE_COLOR_REPEATER_D = getRGBColor(0xcccccc);

        /// <summary>
        /// Active button colours, initialised to the default family and replaced by SetStyle.
        /// </summary>
        public static System.Windows.Media.Color K_STYE_BUTTON_NORMAL = K_STYLE_COLOR_DEFAULT_N;
        /// <summary>
        /// C# runs static initializers in textual order. These lines copy family fields declared
        /// above them; if they were moved above those declarations they would copy the zero Color
        /// value instead. KPushLabel uses OVER for a hovered selected label.
        /// </summary>
        public static System.Windows.Media.Color K_STYE_BUTTON_OVER = K_STYLE_COLOR_DEFAULT_O;
        public static System.Windows.Media.Color K_STYE_BUTTON_PRESSED = K_STYLE_COLOR_DEFAULT_P;
        public static System.Windows.Media.Color K_STYE_BUTTON_DISABLE = K_STYLE_COLOR_DEFAULT_D;

        public static System.Windows.Media.Color K_STYE_BUTTON_FONT_DISABLE = getRGBColor(0x999999);

        /// <summary>
        /// Alpha 0x7f over black gives a shadow at about half opacity.
        /// </summary>
        public static System.Windows.Media.Color K_STYE_BUTTON_SHADOW = getRGBColor(0x7f, 0x000000);
        public static System.Windows.Media.Color K_STYE_TOGGLE_DISABLED_FONT = getRGBColor(0x999999);
        public static System.Windows.Media.Color K_STYE_TOGGLE_DISABLED = getRGBColor(0xcccccc);

        //main menu colors
        public static System.Windows.Media.Color K_MENU_BACKGROUND_COLOR = getRGBColor(0xeaeaea);
        public static System.Windows.Media.Color K_MENU_FORGROUND_COLOR = getRGBColor(0x696969);
        public static System.Windows.Media.Color K_MENU_OVER_BACKGROUND_COLOR = getRGBColor(0xc0c0c0);
        public static System.Windows.Media.Color K_MENU_DISABLED_FORGROUND_COLOR = getRGBColor(0x999999);

        public static string K_PORGRAM_NAME = "TELVILOR APP";
        public static string K_PORGRAM_VERSION = "1.00.01.123";
        public static string K_PORGRAM_RELEASE_DATE = "April 2011";
        /// <summary>
        /// Starts false and nothing in this class changes it.
        /// </summary>
        public static Boolean K_HAVE_SHADOW = false;
        public static int K_SHADOW_POSITION = 52;

        public static int K_TITLE_HEIGHT = 30;
        /// <summary>
        /// Built with FromRgb directly and not taken from any family. It keeps this value until
        /// SetStyle runs with a matched style, which replaces it with that family's base colour.
        /// </summary>
        public static System.Windows.Media.Color K_TITLE_BACK_COLOR = System.Windows.Media.Color.FromRgb(0x63, 0x00, 0x00);
        public static System.Windows.Media.Color K_TITLE_BORDER_COLOR = getRGBColor(0xc9c9ca);

        /// <summary>
        /// Builds a new opaque colour on each read instead of returning a stored field. It always
        /// yields the same grey and, having no setter, can't be reassigned.
        /// </summary>
        public static System.Windows.Media.Color MyColor
        {
            get 
            {
                return getRGBColor(0x999999);
            }
                
        }

        /// <summary>
        /// Sets the title and button colours for the product family, then the background image for
        /// the category. Call it before creating controls that read these fields.
        /// </summary>
        public static void SetStyle(K_STYLES style,K_CATEGORY category)
        {
            // An unmatched style falls through without touching any colour, including the title
            // colour.
            switch (style)
            {
                // Restores the values the four button fields started with. The title colour is the
                // exception: it becomes K_STYLE_COLOR_DEFAULT, which differs from its initial
                // value.
                case K_STYLES.DEFAULT:
                    {
                        K_TITLE_BACK_COLOR = K_STYLE_COLOR_DEFAULT;
                        K_STYE_BUTTON_NORMAL = K_STYLE_COLOR_DEFAULT_N;
                        K_STYE_BUTTON_OVER = K_STYLE_COLOR_DEFAULT_O;
                        K_STYE_BUTTON_PRESSED = K_STYLE_COLOR_DEFAULT_P;
                        K_STYE_BUTTON_DISABLE = K_STYLE_COLOR_DEFAULT_D;
                        break;
                    }
                // Each matched case writes all five fields, so changing from one matched style to
                // another never leaves colours from the previous family.
                case K_STYLES.CONTROLS:
                    {
                        K_TITLE_BACK_COLOR = K_STYLE_COLOR_CONTROL;
                        K_STYE_BUTTON_NORMAL = K_STYLE_COLOR_CONTROL_N;
                        K_STYE_BUTTON_OVER = K_STYLE_COLOR_CONTROL_O;
                        K_STYE_BUTTON_PRESSED = K_STYLE_COLOR_CONTROL_P;
                        K_STYE_BUTTON_DISABLE = K_STYLE_COLOR_CONTROL_D;
                        break;
                    }
                case K_STYLES.REPEATERS:
                    {
                        K_TITLE_BACK_COLOR = K_STYLE_COLOR_REPEATER;
                        K_STYE_BUTTON_NORMAL = K_STYLE_COLOR_REPEATER_N;
                        K_STYE_BUTTON_OVER = K_STYLE_COLOR_REPEATER_O;
                        K_STYE_BUTTON_PRESSED = K_STYLE_COLOR_REPEATER_P;
                        K_STYE_BUTTON_DISABLE = K_STYLE_COLOR_REPEATER_D;
                        break;
                    }
                case K_STYLES.SWITCHERS:
                    {
                        K_TITLE_BACK_COLOR = K_STYLE_COLOR_SWITHER;
                        K_STYE_BUTTON_NORMAL = K_STYLE_COLOR_SWITHER_N;
                        K_STYE_BUTTON_OVER = K_STYLE_COLOR_SWITHER_O;
                        K_STYE_BUTTON_PRESSED = K_STYLE_COLOR_SWITHER_P;
                        K_STYE_BUTTON_DISABLE = K_STYLE_COLOR_SWITHER_D;
                        break;
                    }
                case K_STYLES.SCALERS:
                    {
                        K_TITLE_BACK_COLOR = K_STYLE_COLOR_SCALER;
                        K_STYE_BUTTON_NORMAL = K_STYLE_COLOR_SCALER_N;
                        K_STYE_BUTTON_OVER = K_STYLE_COLOR_SCALER_O;
                        K_STYE_BUTTON_PRESSED = K_STYLE_COLOR_SCALER_P;
                        K_STYE_BUTTON_DISABLE = K_STYLE_COLOR_SCALER_D;
                        break;
                    }
                case K_STYLES.AV_PRODUCTS:
                    {
                        K_TITLE_BACK_COLOR = K_STYLE_COLOR_AV_PRODUCTS;
                        K_STYE_BUTTON_NORMAL = K_STYLE_COLOR_AV_PRODUCTS_N;
                        K_STYE_BUTTON_OVER = K_STYLE_COLOR_AV_PRODUCTS_O;
                        K_STYE_BUTTON_PRESSED = K_STYLE_COLOR_AV_PRODUCTS_P;
                        K_STYE_BUTTON_DISABLE = K_STYLE_COLOR_AV_PRODUCTS_D;
                        break;
                    }          
                }

            // Every defined category has a case; a number outside the enum would leave
            // K_BACK_IMAGE unchanged, possibly null if SetStyle never ran before.
            switch (category)
            {
                case K_CATEGORY.CONTROL:
                    {
                        // A pack URI path into the CustomControls assembly's resources. Only the
                        // string is stored; nothing here checks that the resource exists.
                        K_BACK_IMAGE = "/CustomControls;component/Themes/Images/rightBottomCorner_control.png";
                        break;
                    }
                case K_CATEGORY.MARKETING:
                    {
                        K_BACK_IMAGE = "/CustomControls;component/Themes/Images/rightBottomCorner_marketing.png";
                        break;
                    }
                case K_CATEGORY.CONFIGURATION:
                    {
                        K_BACK_IMAGE = "/CustomControls;component/Themes/Images/rightBottomCorner_configuration.png";
                        break;
                    }
                case K_CATEGORY.INTERNAL:
                    {
                        K_BACK_IMAGE = "/CustomControls;component/Themes/Images/rightBottomCorner_internal.png";
                        break;
                    }
                
            }
            

            // Set on every call regardless of style or category.
            K_MESSAGE_DIALOG_IMAGE = "/CustomControls;component/Themes/Images/Warning_32x32.png";
            K_MESSAGE_WAIT_IMAGE = "/CustomControls;component/Themes/Images/loader.gif";
        }

        /// <summary>
        /// Only the low 24 bits are read as RGB and the result is always opaque; any alpha byte is
        /// ignored. Example: 0x5f6063 gives R=0x5f, G=0x60, B=0x63.
        /// </summary>
        public static System.Windows.Media.Color getRGBColor(int rgb)
        {
            // Masking before the shift drops everything above bit 23, so the sign bit can't leak
            // in. For example, -1 (0xFFFFFFFF) gives R=G=B=0xFF, and 0x00519c gives R=0x00,
            // G=0x51, B=0x9c.
            byte r = (byte)((rgb & 0xFF0000) >> 16);
            byte g = (byte)((rgb & 0x00FF00) >> 8);
            byte b = (byte)((rgb & 0x0000FF));
            return System.Windows.Media.Color.FromRgb(r, g, b);
        }

        /// <summary>
        /// Same RGB split as above, with the alpha given separately; 0x3f with 0x999999 gives a
        /// grey at roughly a quarter opacity.
        /// </summary>
        public static System.Windows.Media.Color getRGBColor(byte alpha, int color)
        {

            // The alpha byte goes straight to FromArgb. For example, 0xda with 0x999999 yields
            // A=0xda and R=G=B=0x99.
            byte r = (byte)((color & 0xFF0000) >> 16);
            byte g = (byte)((color & 0x00FF00) >> 8);
            byte b = (byte)((color & 0x0000FF));
            return System.Windows.Media.Color.FromArgb(alpha, r, g, b);
        }
    }
}
