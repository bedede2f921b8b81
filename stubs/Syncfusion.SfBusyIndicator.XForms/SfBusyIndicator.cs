// Stand-in for Syncfusion's SfBusyIndicator for Xamarin.Forms, which no registry here serves.
// A plain view that keeps the settings it is given; the device stand-in shows it while it is visible.
using Xamarin.Forms;

namespace Syncfusion.SfBusyIndicator.XForms
{
    public enum AnimationTypes
    {
        Ball,
        Battery,
        Box,
        Globe
    }

    public class SfBusyIndicator : View
    {
        public double ViewBoxWidth { get; set; }
        public double ViewBoxHeight { get; set; }
        public AnimationTypes AnimationType { get; set; }
        public Color TextColor { get; set; }
        public float Duration { get; set; }
    }
}
