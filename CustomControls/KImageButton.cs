/*
 * A button that shows a different image for each visual state. It takes its look from a shared
 * style resource looked up by component key. Each image path is a string dependency property.
 * Every left-button release flips Selected. The change callback then copies the selected or
 * non-selected variants into NormalStateImage and OverStateImage, which are the paths the style
 * displays in the normal and hover states. An empty variant leaves the current path in place.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CustomControls
{
    public class KImageButton : Button
    {
        /// <summary>
        /// The key is built from GetType(), so a subclass looks up a key typed by itself, not
        /// KImageButton. If nothing is found, TryFindResource returns null and the control keeps
        /// its default style.
        /// </summary>
        public KImageButton()
        {
            //In this class we load the KImageButton.Xaml in our Generic.xaml
            //With this logic we have a general Resource file to all similar controls.
            Style = (Style)TryFindResource(new ComponentResourceKey(GetType(), "KImageButtonStyle"));
        }

        /// <summary>
        /// The state image properties are registered without metadata, so each one defaults to null
        /// until it is set in XAML or code.
        /// </summary>
        public static readonly DependencyProperty NormalStateImageProperty = DependencyProperty.Register("NormalStateImage", typeof(string), typeof(KImageButton));

        public string NormalStateImage
        {
            get { return (string)GetValue(NormalStateImageProperty); }
            set { SetValue(NormalStateImageProperty, value); }
        }

        public static readonly DependencyProperty PressedStateImageProperty = DependencyProperty.Register("PressedStateImage", typeof(string), typeof(KImageButton));

        public string PressedStateImage
        {
            get { return (string)GetValue(PressedStateImageProperty); }
            set { SetValue(PressedStateImageProperty, value); }
        }

        public static readonly DependencyProperty OverStateImageProperty = DependencyProperty.Register("OverStateImage", typeof(string), typeof(KImageButton));

        public string OverStateImage
        {
            get { return (string)GetValue(OverStateImageProperty); }
            set { SetValue(OverStateImageProperty, value); }
        }

        public static readonly DependencyProperty DisabledStateImageProperty = DependencyProperty.Register("DisabledStateImage", typeof(string), typeof(KImageButton));

        public string DisabledStateImage
        {
            get { return (string)GetValue(DisabledStateImageProperty); }
            set { SetValue(DisabledStateImageProperty, value); }
        }

        /// <summary>
        /// The four Selected and NonSelected variants are read only by OnSelectedChanged; the style
        /// itself binds only the plain state paths.
        /// </summary>
        public static readonly DependencyProperty SelectedNormalStateImageProperty = DependencyProperty.Register("SelectedNormalStateImage", typeof(string), typeof(KImageButton));

        public string SelectedNormalStateImage
        {
            get { return (string)GetValue(SelectedNormalStateImageProperty); }
            set { SetValue(SelectedNormalStateImageProperty, value); }
        }

        public static readonly DependencyProperty NonSelectedNormalStateImageProperty = DependencyProperty.Register("NonSelectedNormalStateImage", typeof(string), typeof(KImageButton));

        public string NonSelectedNormalStateImage
        {
            get { return (string)GetValue(NonSelectedNormalStateImageProperty); }
            set { SetValue(NonSelectedNormalStateImageProperty, value); }
        }

        public static readonly DependencyProperty SelectedOverStateImageProperty = DependencyProperty.Register("SelectedOverStateImage", typeof(string), typeof(KImageButton));

        public string SelectedOverStateImage
        {
            get { return (string)GetValue(SelectedOverStateImageProperty); }
            set { SetValue(SelectedOverStateImageProperty, value); }
        }

        public static readonly DependencyProperty NonSelectedOverStateImageProperty = DependencyProperty.Register("NonSelectedOverStateImage", typeof(string), typeof(KImageButton));

        public string NonSelectedOverStateImage
        {
            get { return (string)GetValue(NonSelectedOverStateImageProperty); }
            set { SetValue(NonSelectedOverStateImageProperty, value); }
        }

        /// <summary>
        /// Selected defaults to false, and the callback fires only on a real change. At
        /// construction the plain Normal and Over paths are therefore shown as set, and no variant
        /// is applied until the first toggle.
        /// </summary>
        public static readonly DependencyProperty SelectedProperty = DependencyProperty.Register("Selected", typeof(bool), typeof(KImageButton), new FrameworkPropertyMetadata(OnSelectedChanged));

        public bool Selected
        {
            get { return (bool)GetValue(SelectedProperty); }
            set { SetValue(SelectedProperty, value); }
        }

        /// <summary>
        /// Mouse left up.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // The flip runs after the base handling, so anything the base raises on release still
            // sees the old Selected value.
            Selected = !Selected;
        }

        /// <summary>
        /// Called when Selected changed.
        /// </summary>
        private static void OnSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            KImageButton kimageButton = (KImageButton)d;

            // Example: if Selected becomes true with SelectedNormalStateImage "a.png" and
            // SelectedOverStateImage empty, NormalStateImage becomes "a.png" and OverStateImage
            // keeps its previous path.
            if (kimageButton.Selected)
            {
                // IsNullOrEmpty treats null and "" the same, so an unset variant never blanks an
                // image.
                if (!string.IsNullOrEmpty(kimageButton.SelectedNormalStateImage))
                {
                    kimageButton.NormalStateImage = kimageButton.SelectedNormalStateImage;
                }

                if (!string.IsNullOrEmpty(kimageButton.SelectedOverStateImage))
                {
                    kimageButton.OverStateImage = kimageButton.SelectedOverStateImage;
                }
            }
            else
            {
                // Deselecting overwrites the paths again. If a NonSelected variant is empty, the
                // path written while selected stays in place, because the original path is not
                // kept anywhere.
                if (!string.IsNullOrEmpty(kimageButton.NonSelectedNormalStateImage))
                {
                    kimageButton.NormalStateImage = kimageButton.NonSelectedNormalStateImage;
                }

                if (!string.IsNullOrEmpty(kimageButton.NonSelectedOverStateImage))
                {
                    kimageButton.OverStateImage = kimageButton.NonSelectedOverStateImage;
                }
            }
        }
    }
}
