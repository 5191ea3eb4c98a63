/*
 * Builds two popup templates for the part overview page in code rather than XAML. One is a color
 * filter row, with a checkbox, the color name, a small color dot and a count, all bound to
 * properties of whatever item the row shows. The other is a fixed "Sort by" header. TemplateScope
 * holds the same parentValues and root fields as the header template but has no members of its own
 * here.
 */
using Xamarin.Forms;

namespace BrickManager.Views.Compose
{
    public partial class PartOverview : ContentPage
    {
        private sealed partial class ColorFilterTemplates
        {
            internal sealed partial class ColorItemTemplate
            {
                /// <summary>
                /// Builds one horizontal row per color item; every binding resolves against the
                /// row's BindingContext, which must expose IsChecked, Rgb, Name and CountDisplay.
                /// The dot is created before the name label but added after it, so the row reads
                /// checkbox, name, dot, count.
                /// </summary>
                internal object LoadDataTemplate()
                {
                    CheckBox checkBox = new CheckBox();
                    checkBox.VerticalOptions = LayoutOptions.Center;
                    checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsChecked"));
                    BoxView boxView = new BoxView();
                    boxView.WidthRequest = 14;
                    boxView.HeightRequest = 14;
                    // A radius of 7 is half the 14-unit width and height, so the square draws as a
                    // circle.
                    boxView.CornerRadius = 7;
                    boxView.VerticalOptions = LayoutOptions.Center;
                    boxView.Margin = new Thickness(6, 2, 0, 0);
                    boxView.SetBinding(BoxView.ColorProperty, new Binding("Rgb"));
                    Label nameLabel = new Label();
                    nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                    nameLabel.VerticalTextAlignment = TextAlignment.Center;
                    Label countLabel = new Label();
                    countLabel.VerticalTextAlignment = TextAlignment.Center;
                    // The count text is parsed as HTML, so any markup in CountDisplay shows as
                    // formatting instead of literal tags.
                    countLabel.TextType = TextType.Html;
                    countLabel.SetBinding(Label.TextProperty, new Binding("CountDisplay"));
                    StackLayout stackLayout = new StackLayout();
                    stackLayout.Orientation = StackOrientation.Horizontal;
                    stackLayout.Children.Add(checkBox);
                    stackLayout.Children.Add(nameLabel);
                    stackLayout.Children.Add(boxView);
                    stackLayout.Children.Add(countLabel);
                    return stackLayout;
                }
            }
        }
        private sealed class SortHeaderTemplate
        {
            internal object[] parentValues;

            internal PartOverview root;

            /// <summary>
            /// Has no bindings, so the header looks the same whatever its BindingContext is.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Label label = new Label();
                label.Text = "Sort by";
                // Dynamic resources follow later changes to the named resource keys, so the colors
                // update at runtime instead of staying fixed.
                label.SetDynamicResource(Label.TextColorProperty, "ColorPopupHeaderText");
                label.FontFamily = "AssistantBold";
                label.SetDynamicResource(VisualElement.BackgroundColorProperty, "ColorFilterBackground");
                label.FontSize = 24;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.VerticalTextAlignment = TextAlignment.Center;
                return label;
            }
        }
        private sealed partial class TemplateScope
        {
            internal object[] parentValues;

            internal PartOverview root;
        }
    }
}
