/*
 * Builds, as a DataTemplate, the body of a sort-by popup for the part overview page: two rows that
 * each pair a radio button with a label, for sorting by color or by brick name, then a "Reverse
 * sort order" link. Radio-button states and the reverse link bind against the popup content's own
 * binding context. Label taps instead bind through the page's BindingContext and send "Color" or
 * "PartName" to PopupSortByAcceptCommand.
 */
using Xamarin.Forms;

namespace BrickManager.Views.Compose
{
    public partial class PartOverview : ContentPage
    {
        private DataTemplate CreateSortByPopupTemplate()
        {
            // The factory runs each time the template is instantiated, so each popup gets its own
            // new views.
            return new DataTemplate(() =>
            {
                var popupContent = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(25)
                };

                var colorRow = new StackLayout { Orientation = StackOrientation.Horizontal };

                var colorRadioButton = new RadioButton();
                // There is no explicit source, so this path resolves against the BindingContext
                // the popup content inherits or is given.
                colorRadioButton.SetBinding(RadioButton.IsCheckedProperty, "IsRadioButtonColorChecked");
                colorRow.Children.Add(colorRadioButton);

                var colorLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Text = "Color"
                };
                var colorTap = new TapGestureRecognizer { CommandParameter = "Color" };
                // With source set to the page, the path reaches the page's view model even when
                // the popup content has a different binding context.
                colorTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PopupSortByAcceptCommand", source: this));
                colorLabel.GestureRecognizers.Add(colorTap);
                colorRow.Children.Add(colorLabel);

                popupContent.Children.Add(colorRow);

                var partNameRow = new StackLayout { Orientation = StackOrientation.Horizontal };

                var partNameRadioButton = new RadioButton();
                partNameRadioButton.SetBinding(RadioButton.IsCheckedProperty, "IsRadioButtonPartNameChecked");
                partNameRow.Children.Add(partNameRadioButton);

                var partNameLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Text = "Brick name"
                };
                // Only the label tap sends this parameter; the radio button in this row has no
                // command attached.
                var partNameTap = new TapGestureRecognizer { CommandParameter = "PartName" };
                partNameTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PopupSortByAcceptCommand", source: this));
                partNameLabel.GestureRecognizers.Add(partNameTap);
                partNameRow.Children.Add(partNameLabel);

                popupContent.Children.Add(partNameRow);

                var reverseSortLabel = new Label
                {
                    Text = "Reverse sort order",
                    Padding = new Thickness(0, 10, 0, 0),
                    FontSize = 20
                };
                // A dynamic resource lets the link color change at runtime when the resource is
                // replaced.
                reverseSortLabel.SetDynamicResource(Label.TextColorProperty, "ColorTextLinkText");
                var reverseSortTap = new TapGestureRecognizer();
                // Unlike the label taps, this binding has no source, so it uses the popup
                // content's own binding context.
                reverseSortTap.SetBinding(TapGestureRecognizer.CommandProperty, "ReverseSortOrderCommand");
                reverseSortLabel.GestureRecognizers.Add(reverseSortTap);
                popupContent.Children.Add(reverseSortLabel);

                return popupContent;
            });
        }
    }
}
