// Stand-in for Syncfusion's tab view (not served here). Only the members Brick Manager sets. It shows
// a row of tab buttons and the selected item's content; tapping a tab selects it and raises
// TabItemTapped.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    public enum TabDisplayMode { Text, Image, ImageWithText }

    public class TabItemTappedEventArgs : EventArgs
    {
        public SfTabItem TabItem { get; set; }
    }

    [ContentProperty(nameof(Items))]
    public class SfTabView : ContentView
    {
        /// <summary>
        /// The header color is stored but never applied to the header row, unlike Syncfusion's tab
        /// view, which paints the header with it.
        /// </summary>
        public static readonly BindableProperty TabHeaderBackgroundColorProperty = BindableProperty.Create(nameof(TabHeaderBackgroundColor), typeof(Color), typeof(SfTabView), Color.Default);

        readonly StackLayout _header = new StackLayout { Orientation = StackOrientation.Horizontal };
        readonly ContentView _body = new ContentView();

        public SfTabView()
        {
            Content = new StackLayout { Children = { _header, _body } };
            Items.CollectionChanged += (sender, e) =>
            {
                foreach (SfTabItem item in e.NewItems)
                {
                    _header.Children.Add(new Button { Text = item.Title, Command = new Command(() => Select(item)) });
                    if (_body.Content == null)
                    {
                        _body.Content = item;
                    }
                }
            };
        }

        public event EventHandler<TabItemTappedEventArgs> TabItemTapped;

        public ObservableCollection<SfTabItem> Items { get; } = new ObservableCollection<SfTabItem>();

        public Color TabHeaderBackgroundColor
        {
            get => (Color)GetValue(TabHeaderBackgroundColorProperty);
            set => SetValue(TabHeaderBackgroundColorProperty, value);
        }

        /// <summary>
        /// These settings are only stored. Headers are plain buttons at their natural height, with
        /// no swiping or icons, whereas Syncfusion's tab view applies each of them.
        /// </summary>
        public int VisibleHeaderCount { get; set; }
        public double TabHeight { get; set; }
        public bool EnableSwiping { get; set; }
        public TabDisplayMode DisplayMode { get; set; }

        void Select(SfTabItem item)
        {
            _body.Content = item;
            TabItemTapped?.Invoke(this, new TabItemTappedEventArgs { TabItem = item });
        }
    }

    public class SfTabItem : ContentView
    {
        /// <summary>
        /// The item colors are stored but never drawn, so titles and selection look the same for
        /// every tab.
        /// </summary>
        public static readonly BindableProperty TitleFontColorProperty = BindableProperty.Create(nameof(TitleFontColor), typeof(Color), typeof(SfTabItem), Color.Default);
        public static readonly BindableProperty SelectionColorProperty = BindableProperty.Create(nameof(SelectionColor), typeof(Color), typeof(SfTabItem), Color.Default);
        public static readonly BindableProperty FontIconFontColorProperty = BindableProperty.Create(nameof(FontIconFontColor), typeof(Color), typeof(SfTabItem), Color.Default);

        public string Title { get; set; }
        public string TitleFontFamily { get; set; }
        public double TitleFontSize { get; set; }
        public string FontIconFontFamily { get; set; }
        public string IconFont { get; set; }

        public Color TitleFontColor
        {
            get => (Color)GetValue(TitleFontColorProperty);
            set => SetValue(TitleFontColorProperty, value);
        }

        public Color SelectionColor
        {
            get => (Color)GetValue(SelectionColorProperty);
            set => SetValue(SelectionColorProperty, value);
        }

        public Color FontIconFontColor
        {
            get => (Color)GetValue(FontIconFontColorProperty);
            set => SetValue(FontIconFontColorProperty, value);
        }
    }
}
