/*
 * Builds the "Tips" header label for PartOverview, with centered bold text and theme colors.
 */
using Xamarin.Forms;

namespace BrickManager.Views.Compose
{
    public partial class PartOverview : ContentPage
    {
        private Label CreateTipsHeader()
        {
            Label tipsLabel = new Label();
            tipsLabel.Text = "Tips";
            // Dynamic resources bind by key instead of copying the value, so the colors update if
            // those resource entries are replaced at runtime.
            tipsLabel.SetDynamicResource(Label.TextColorProperty, "ColorPopupHeaderText");
            tipsLabel.FontFamily = "AssistantBold";
            tipsLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "ColorFilterBackground");
            tipsLabel.FontSize = 24;
            tipsLabel.HorizontalTextAlignment = TextAlignment.Center;
            tipsLabel.VerticalTextAlignment = TextAlignment.Center;
            return tipsLabel;
        }
    }
}
