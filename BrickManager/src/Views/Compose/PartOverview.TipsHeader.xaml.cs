using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrickManager.Views.Compose
{
    public partial class PartOverview : ContentPage
    {
        /// <summary>
        /// Builds the pop-up's "Tips" header in code. Colours are bound by resource key, not read
        /// once, so a theme change at runtime recolours the label.
        /// </summary>
        private Label CreateTipsHeader()
        {
            DynamicResourceExtension headerTextColor = new DynamicResourceExtension();
            headerTextColor.Key = "ColorPopupHeaderText";
            Label tipsLabel = new Label();
            tipsLabel.Text = "Tips";
            tipsLabel.SetDynamicResource(Label.TextColorProperty, headerTextColor.Key);
            tipsLabel.FontFamily = "AssistantBold";
            DynamicResourceExtension headerBackground = new DynamicResourceExtension();
            headerBackground.Key = "ColorFilterBackground";
            tipsLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, headerBackground.Key);
            // Parses "24" through FontSizeConverter, the same path XAML attributes take.
            tipsLabel.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("24");
            // Both axes centred so the text sits in the middle of the coloured background.
            tipsLabel.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
            tipsLabel.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
            return tipsLabel;
        }
    }
}
