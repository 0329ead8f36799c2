/*
 * Extends a toggle button with dependency properties that a control template can bind to: a corner
 * radius, two border layers, a glow brush, and a highlight template with its margin and
 * brightness. When HighlightStyle changes, the whole Style is replaced by a resource whose key
 * combines the control's runtime type with the name of the enum member. The highlight look is
 * therefore chosen in resources, not in code. The static constructor makes the default style
 * lookup use this type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace CustomControls
{
    /// <summary>
    /// Every property field except HighlightStyle is registered without metadata, so each starts at
    /// its type's default: null for the brushes and the template, zero Thickness and zero
    /// brightness. CornerRadius is added as an owner of Border's property, so it takes Border's
    /// identifier and metadata instead of a new registration.
    /// </summary>
    public class KButton : ToggleButton
    {
        // CornerRadius
        public static readonly DependencyProperty CornerRadiusProperty =
            Border.CornerRadiusProperty.AddOwner(typeof(KButton));

        // Brush - OuterBorderBrush
        public static readonly DependencyProperty OuterBorderBrushProperty =
            DependencyProperty.Register("OuterBorderBrush", typeof(Brush), typeof(KButton));

        // Thickness - OuterBorderThickness
        public static readonly DependencyProperty OuterBorderThicknessProperty =
            DependencyProperty.Register("OuterBorderThickness", typeof(Thickness), typeof(KButton));

        // Brush - InnerBorderBrush
        public static readonly DependencyProperty InnerBorderBrushProperty =
            DependencyProperty.Register("InnerBorderBrush", typeof(Brush), typeof(KButton));

        // Thickness-InnerBorderThickness
        public static readonly DependencyProperty InnerBorderThicknessProperty =
            DependencyProperty.Register("InnerBorderThickness", typeof(Thickness), typeof(KButton));

        // Brush - スケルトン部分のカラー定義  
        public static readonly DependencyProperty GlowColorProperty =
            DependencyProperty.Register("GlowColor", typeof(Brush), typeof(KButton));

        // ControlTemplate - ハイライトのテンプレートを定義するプロパティ
        public static readonly DependencyProperty HighlightAppearanceProperty =
            DependencyProperty.Register("HighlightAppearance", typeof(ControlTemplate), typeof(KButton));

        // Thickness - ハイライトテンプレート要素の位置・サイズを定義する拡張プロパティ
        public static readonly DependencyProperty HighlightMarginProperty =
            DependencyProperty.Register("HighlightMargin", typeof(Thickness), typeof(KButton));

        // byte - ハイライトの輝度
        public static readonly DependencyProperty HighlightBrightnessProperty =
            DependencyProperty.Register("HighlightBrightness", typeof(byte), typeof(KButton));

        // Enum - ハイライト種別を扱う
        public static readonly DependencyProperty HighlightStyleProperty =
            DependencyProperty.Register(
            "HighlightStyle",
            typeof(Highlight),
            typeof(KButton),
            new FrameworkPropertyMetadata(
              new PropertyChangedCallback(OnHighlightStyleChanged)));

        #region Property Wrappers
        // ブラシ
        public Brush GlowColor
        {
            // The wrappers only forward to GetValue and SetValue, because XAML and bindings call
            // those directly; logic placed in a wrapper would be skipped.
            get { return (Brush)GetValue(GlowColorProperty); }
            set { SetValue(GlowColorProperty, value); }
        }

        // CornerRadius
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        // OuterBorderBrush
        public Brush OuterBorderBrush
        {
            get { return (Brush)GetValue(OuterBorderBrushProperty); }
            set { SetValue(OuterBorderBrushProperty, value); }
        }

        // OuterBorderThickness 
        public Thickness OuterBorderThickness
        {
            get { return (Thickness)GetValue(OuterBorderThicknessProperty); }
            set { SetValue(OuterBorderThicknessProperty, value); }
        }

        // InnerBorderBrush
        public Brush InnerBorderBrush
        {
            get { return (Brush)GetValue(InnerBorderBrushProperty); }
            set { SetValue(InnerBorderBrushProperty, value); }
        }

        // InnerBorderThickness
        public Thickness InnerBorderThickness
        {
            get { return (Thickness)GetValue(InnerBorderThicknessProperty); }
            set { SetValue(InnerBorderThicknessProperty, value); }
        }

        // ハイライトのテンプレート要素
        public ControlTemplate HighlightAppearance
        {
            get { return (ControlTemplate)GetValue(HighlightAppearanceProperty); }
            set { SetValue(HighlightAppearanceProperty, value); }
        }

        // ハイライトテンプレート要素の配置・サイズを決定する拡張プロパティ
        public Thickness HighlightMargin
        {
            get { return (Thickness)GetValue(HighlightMarginProperty); }
            set { SetValue(HighlightMarginProperty, value); }
        }

        // ハイライトの輝度
        public byte HighlightBrightness
        {
            get { return (byte)GetValue(HighlightBrightnessProperty); }
            set { SetValue(HighlightBrightnessProperty, value); }
        }

        // ハイライトテンプレート
        public Highlight HighlightStyle
        {
            // HighlightStyle starts at the enum's default value, and the change callback runs only
            // when the value actually changes, so assigning that default never triggers a style
            // swap.
            get { return (Highlight)GetValue(HighlightStyleProperty); }
            set { SetValue(HighlightStyleProperty, value); }
        }

        #endregion Property Wrappers

        static KButton()
        {
            // Makes the default style lookup use the KButton type as its key, so a theme style
            // keyed by this type supplies the template; without this the inherited ToggleButton
            // style would apply.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(KButton),
                new FrameworkPropertyMetadata(typeof(KButton)));
        }

        private static void OnHighlightStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var kButton = (KButton)d;
            // The key pairs the runtime type with the member name, so a subclass of KButton looks
            // up keys under its own type, not KButton's. If no resource matches, TryFindResource
            // returns null and Style is set to null. A style that is found replaces the entire
            // Style, including any that was set locally.
            var highlight = (Highlight)e.NewValue;

            // StyleプロパティにリソースをセットしてButtonに反映
            kButton.Style = (Style)kButton.TryFindResource(
                new ComponentResourceKey(kButton.GetType(), highlight.ToString()));
        }
    }
}
