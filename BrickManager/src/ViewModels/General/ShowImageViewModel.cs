/*
 * Shows one part image with its name, element id and colour, all four supplied as shell query
 * values. It offers copying the element id and searching for it on BrickLink. Each setter ignores
 * a null value but still raises PropertyChanged, so bindings refresh either way.
 */
using System;
using System.Windows.Input;
using Models;
using Plugin.Toast;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrickManager.ViewModels.General
{
    [QueryProperty(nameof(ImageUrl), "imageUrl")]
    [QueryProperty(nameof(Name), "name")]
    [QueryProperty(nameof(ElementId), "elementId")]
    [QueryProperty(nameof(Color), "color")]
    public class ShowImageViewModel : BaseViewModel
    {
        public ICommand CopyElementIdCommand { get; }

        public ICommand ExploreAtBricklinkCommand { get; }

        private string _imageUrl = "";
        private string _name = "";
        private string _elementId = "";
        private string _color = "";

        public ShowImageViewModel()
        {
            CopyElementIdCommand = new Command<object>(OnCopyElementIdCommand);
            ExploreAtBricklinkCommand = new Command(OnExploreAtBricklinkCommand);
        }

        public string ImageUrl
        {
            get => _imageUrl;
            set
            {
                if (value != null)
                {
                    var url = Uri.UnescapeDataString(value);

                    if (!string.IsNullOrEmpty(url))
                    {
                        _imageUrl = url.Contains("://") ? url : url.Replace(":/", "://");
                    }
                }
                OnPropertyChanged(nameof(ImageUrl));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (value != null)
                {
                    _name = Uri.UnescapeDataString(value);
                }
                OnPropertyChanged(nameof(Name));
            }
        }

        public string ElementId
        {
            get => _elementId;
            set
            {
                if (value != null)
                {
                    // Unlike the other three values, the element id is stored without unescaping.
                    _elementId = value;
                }
                OnPropertyChanged(nameof(ElementId));
            }
        }

        public string Color
        {
            get => _color;
            set
            {
                if (value != null)
                {
                    _color = Uri.UnescapeDataString(value);
                }
                OnPropertyChanged(nameof(Color));
            }
        }

        private async void OnCopyElementIdCommand(object o)
        {
            // Copies whatever the view passes as the command parameter, which need not be the
            // stored ElementId.
            await Clipboard.SetTextAsync(o.ToString());

            //using xamarin toast
            CrossToastPopUp.Current.ShowToastSuccess("Copied to ciipboard!", Plugin.Toast.Abstractions.ToastLength.Short);
        }

        /// <summary>
        /// The stored element id is placed into the search query as it is, without escaping.
        /// </summary>
        private async void OnExploreAtBricklinkCommand() => await Browser.OpenAsync($"https://www.bricklink.com/v2/search.page?q={_elementId}", BrowserLaunchMode.SystemPreferred);
    }
}
