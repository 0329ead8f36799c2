/*
 * A control used as a loading indicator. It applies a style found by component resource key and
 * starts hidden; the window classes find it as PART_kLoading and toggle its Visibility.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

namespace CustomControls
{
    public class KLoading : Control
    {
        public KLoading()
        {
            #region KLoadingStyle Resource Dictionary
            ComponentResourceKey resKey = new ComponentResourceKey(GetType(), "KLoadingStyle");
            Style = (Style)TryFindResource(resKey);
            // Hidden rather than Collapsed keeps its layout space reserved while it is not shown.
            Visibility = Visibility.Hidden;

            #endregion
        }
    }
}
