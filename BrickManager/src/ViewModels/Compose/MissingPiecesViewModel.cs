/*
 * Lists the parts still missing for one stored set, or for every set listed in ComposeAllSets, as
 * an inventory XML string the user can copy to the clipboard. Setting SetNumber from the
 * navigation query drives all of it: the value "0" selects all sets, and any other value selects
 * that one set. Either path reads set JSON from Preferences, keeps only the parts not marked
 * completed, and passes them to GenerateBricklinkXml, which replaces Xml in one step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Models;
using Newtonsoft.Json;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.Toast;
using System.Linq;

namespace BrickManager.ViewModels.Compose
{
    [QueryProperty(nameof(SetNumber), "setNumber")]
    public class MissingPiecesViewModel : BaseViewModel
    {
        public ICommand CopyToClipboardCommand { get; }

        private string _setNumber;
        private SetInfo _setInfo = new SetInfo();
        private Set _set = new Set();
        private string _xml = string.Empty;

        public MissingPiecesViewModel()
        {
            CopyToClipboardCommand = new Command(OnCopyToClipboardCommand);
        }

        /// <summary>
        /// Loads both the SetInfo, used for the title, and the Set, used for its parts, under
        /// _setNumber. A stored set whose Parts is null is treated as having no parts.
        /// </summary>
        private void InitializeSet()
        {
            var setInfoJson = Preferences.Get($"ComposeSetInfo{_setNumber}", "");

            _setInfo = JsonConvert.DeserializeObject<SetInfo>(setInfoJson);

            var setJson = Preferences.Get($"ComposeSet{_setNumber}", "");
            _set.Parts = JsonConvert.DeserializeObject<Set>(setJson).Parts ?? new List<PartSetInfo>();

            _set.Parts = _set.Parts.Where(p => !p.IsCompleted).ToList();

            GenerateBricklinkXml(_set.Parts);
        }

        /// <summary>
        /// ComposeAllSets holds set numbers separated by commas, and empty entries such as one left
        /// by a trailing comma are dropped. Parts from different sets are appended without merging,
        /// so the same part and colour can appear as several items.
        /// </summary>
        private void InitializeAllSets()
        {
            var allPartsList = new List<PartSetInfo>();

            var setsInPreferences = Preferences.Get("ComposeAllSets", "");
            var setList = setsInPreferences.Split(',', System.StringSplitOptions.RemoveEmptyEntries);
            foreach (var setNumber in setList)
            {
                var setJson = Preferences.Get($"ComposeSet{setNumber}", "");
                var set = JsonConvert.DeserializeObject<Set>(setJson);
                var partList = set.Parts;
                if (partList != null)
                {
                    partList = partList.Where(p => !p.IsCompleted).ToList();

                    allPartsList.AddRange(partList);
                }
            }

            GenerateBricklinkXml(allPartsList);
        }

        public string SetNumber
        {
            get => _setNumber;
            set
            {
                _setNumber = Uri.UnescapeDataString(value);

                // "0" marks the all-sets view rather than a real set number.
                if (_setNumber != "0")
                {
                    InitializeSet();

                    Title = $"Missing pieces for set {SetInfo.Number}";
                    return;
                }

                InitializeAllSets();

                Title = $"Missing pieces for all sets";
            }
        }

        public SetInfo SetInfo
        {
            get => _setInfo;
            set
            {
                _setInfo = value;
                OnPropertyChanged(nameof(SetInfo));
            }
        }

        public string Xml
        {
            get => _xml;
            set
            {
                _xml = value;
                OnPropertyChanged(nameof(Xml));
            }
        }

        private void GenerateBricklinkXml(List<PartSetInfo> partList)
        {
            var sb = new StringBuilder();

            sb.AppendLine("<Inventory>");

            foreach (var part in partList)
            {
                var availableBrickLinkExtIds = (part.Color.External_Ids?.BrickLink?.Ext_Ids ?? new List<int>());
                // Uses the first listed BrickLink colour id, and falls back to the part's own
                // colour id when that list is missing or empty.
                var colorId = availableBrickLinkExtIds.Count > 0 ? availableBrickLinkExtIds[0] : part.Color.Id;

                // Falls back to the part number when no marketplace part IDs are listed.
                var elementId = part.Part.External_Ids?.BrickLink?.Count > 0 ? part.Part.External_Ids.BrickLink[0] : part.Part.Number;

                sb.AppendLine("  <Item>");
                sb.AppendLine("    <ItemType>P</ItemType>");
                sb.AppendLine("    <ItemID>" + elementId + "</ItemID>");
                sb.AppendLine($"    <Color>{colorId}</Color>");
                // Requests only the shortfall: with Quantity 5 and QuantityCollected 2, the item
                // asks for a minimum of 3.
                sb.AppendLine($"    <MinQty>{part.Quantity - part.QuantityCollected}</MinQty>");
                sb.AppendLine("  </Item>");
            }

            sb.AppendLine("</Inventory>");

            // Assigned once at the end, so bound views get a single change notification for the
            // whole document.
            Xml = sb.ToString();
        }

        private async void OnCopyToClipboardCommand()
        {
            await Clipboard.SetTextAsync(Xml);

            //using xamarin toast
            CrossToastPopUp.Current.ShowToastSuccess("Copied to ciipboard!", Plugin.Toast.Abstractions.ToastLength.Short);
        }
    }
}
