/*
 * Holds a set's number, description, image and part list, and reports replacement of the list
 * through OnPropertyChanged.
 */
using System.Collections.Generic;

namespace Models
{
    public class Set : BaseViewModel
    {
        public string Number { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }

        private List<PartSetInfo> _parts;
        public List<PartSetInfo> Parts
        {
            get
            {
                return _parts;
            }
            set
            {
                // Only assigning a new list notifies; adding to the existing list does not.
                _parts = value;
                OnPropertyChanged(nameof(Parts));
            }
        }
    }
}
