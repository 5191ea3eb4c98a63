/*
 * Edits the free-text comments of one stored set. Shell navigation supplies the set number, and
 * the matching SetInfo JSON is read from Preferences to fill Title and Comments. The back command
 * writes the edited text into that record and leaves the page. SetNumber must be set before the
 * back command runs, because both build the same preference key from it.
 */
using System;
using System.Windows.Input;
using Models;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrickManager.ViewModels.Compose
{
    [QueryProperty(nameof(SetNumber), "setNumber")]
    public class CommentsViewModel : BaseViewModel
    {
        public ICommand BackCommand { get; set; }

        public CommentsViewModel()
        {
            BackCommand = new Command(OnBackCommand);
        }

        private string _comments;

        public string Comments
        {
            get => _comments;
            set
            {
                _comments = value;
                // Raised on every assignment, even when the text has not changed.
                OnPropertyChanged(nameof(Comments));
            }
        }

        private string _setNumber;
        public string SetNumber
        {
            get => _setNumber;
            set
            {
                _setNumber = Uri.UnescapeDataString(value);
                var setInfo = JsonConvert.DeserializeObject<SetInfo>(Preferences.Get("ComposeSetInfo" + _setNumber, ""));

                Title = $"Comments for set {setInfo.Number}";
                Comments = setInfo.Comments;
            }
        }

        public void OnBackCommand()
        {
            var setInfo = JsonConvert.DeserializeObject<SetInfo>(Preferences.Get("ComposeSetInfo" + _setNumber, ""));
            // Re-reading the stored record and replacing only Comments keeps its other fields as
            // they currently are in storage.
            setInfo.Comments = _comments;
            Preferences.Set("ComposeSetInfo" + _setNumber, JsonConvert.SerializeObject(setInfo));

            Shell.Current.Navigation.PopAsync(true);
        }
    }
}
