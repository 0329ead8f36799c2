/*
 * Names two highlight styles, Elliptical and Diffuse, for controls to choose.
 */
using System.Windows;

namespace CustomControls
{
    public enum Highlight { Elliptical, Diffuse };
}
