/*
 * Tracks one part entry of a set with its color, required quantity and collected count; setting
 * the count recomputes IsCompleted and reports both through OnPropertyChanged.
 */
namespace Models
{
    public class PartSetInfo : BaseViewModel
    {
        public Part Part { get; set; } = new Part();
        public string Id { get; set; }

        public int Quantity { get; set; }

        public Color Color { get; set; } = new Color();

        public string ElementId { get; set; }

        public bool IsSpare { get; set; }

        private int _quantityCollected;
        public int QuantityCollected
        {
            get
            {
                return _quantityCollected;
            }
            set
            {
                _quantityCollected = value;
                // Exact match only: Quantity 4 with 4 collected gives true, and 3 or 5 gives
                // false; changing Quantity alone does not recompute it.
                IsCompleted = Quantity == QuantityCollected;
                OnPropertyChanged(nameof(QuantityCollected));
            }
        }

        private bool _isCompleted;
        public bool IsCompleted
        {
            get
            {
                return _isCompleted;
            }
            set
            {
                _isCompleted = value;
                OnPropertyChanged(nameof(IsCompleted));
            }
        }
    }
}
