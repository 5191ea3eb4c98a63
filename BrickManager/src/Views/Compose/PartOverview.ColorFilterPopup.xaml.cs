/*
 * Builds the two views of a color filter popup for the part overview page: a themed header label,
 * and a body with ALL and NONE links, a divider and a scrolling list of colors. The links and list
 * hold no state of their own; their commands and items come from bindings resolved against
 * whatever BindingContext reaches these views, which must expose CheckAllColorFiltersCommand,
 * UncheckAllColorFiltersCommand and PartColors.
 */
using Xamarin.Forms;

namespace BrickManager.Views.Compose
{
    public partial class PartOverview : ContentPage
    {
        private View CreateColorPopupHeaderView()
        {
            var headerLabel = new Label
            {
                Text = "Filter by color",
                FontFamily = "AssistantBold",
                FontSize = 24,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Dynamic resources are looked up by key at runtime and follow later changes to that
            // key, so a theme swap recolors the header without rebuilding it.
            headerLabel.SetDynamicResource(Label.TextColorProperty, "ColorPopupHeaderText");
            headerLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "ColorFilterBackground");
            return headerLabel;
        }

        /// <summary>
        /// Returns a padded vertical stack: the ALL | NONE row first, then the divider, then the
        /// color list.
        /// </summary>
        private View CreateColorPopupContentView()
        {
            var contentLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(15)
            };

            var selectionLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            selectionLayout.Children.Add(new Label
            {
                Text = "Select",
                Margin = new Thickness(0, 0, 10, 0)
            });

            var allLabel = new Label
            {
                Text = "ALL",
                FontFamily = "AssistantBold",
                VerticalTextAlignment = TextAlignment.Center
            };
            allLabel.SetDynamicResource(Label.TextColorProperty, "ColorTextLinkText");
            var allTap = new TapGestureRecognizer();
            // The command binding has no explicit source, so it resolves against the
            // BindingContext the recognizer gets from its label.
            allTap.SetBinding(TapGestureRecognizer.CommandProperty, "CheckAllColorFiltersCommand");
            allLabel.GestureRecognizers.Add(allTap);
            selectionLayout.Children.Add(allLabel);

            selectionLayout.Children.Add(new Label
            {
                Text = "|",
                Margin = new Thickness(6, 0, 6, 0)
            });

            var noneLabel = new Label
            {
                Text = "NONE",
                FontFamily = "AssistantBold",
                VerticalTextAlignment = TextAlignment.Center
            };
            noneLabel.SetDynamicResource(Label.TextColorProperty, "ColorTextLinkText");
            var noneTap = new TapGestureRecognizer();
            // Same pattern as ALL, bound to the command that clears every color filter instead.
            noneTap.SetBinding(TapGestureRecognizer.CommandProperty, "UncheckAllColorFiltersCommand");
            noneLabel.GestureRecognizers.Add(noneTap);
            selectionLayout.Children.Add(noneLabel);

            contentLayout.Children.Add(selectionLayout);

            // A 1-unit-high gray line, 10 units below the links, separating them from the list.
            contentLayout.Children.Add(new BoxView
            {
                Color = Color.FromHex("#BBBBBB"),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 10, 0, 0)
            });

            // SelectionMode None keeps rows from taking selection, so ticking a color is left to
            // each item's own controls from ColorItemTemplate.
            var colorsView = new CollectionView
            {
                SelectionMode = SelectionMode.None,
                ItemTemplate = new DataTemplate(new ColorFilterTemplates.ColorItemTemplate().LoadDataTemplate)
            };
            // Each item in PartColors is rendered through ColorItemTemplate.
            colorsView.SetBinding(ItemsView.ItemsSourceProperty, "PartColors");

            var scrollView = new ScrollView
            {
                Content = colorsView
            };
            contentLayout.Children.Add(scrollView);

            return contentLayout;
        }
    }
}
