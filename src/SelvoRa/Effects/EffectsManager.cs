using SelvoRa.Misc;

namespace SelvoRa.Effects
{
    public class EffectsManager : Singleton<EffectsManager>
    {
        /// <summary>
        /// Setting Selected clears IsSelected on the previous effect, then sets it on the new one.
        /// Assigning null only deselects. Reassigning the same effect turns its flag off and back
        /// on, so it ends selected.
        /// </summary>
        private AEffect _selected;

        public AEffect Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                if (_selected != null)
                {
                    _selected.IsSelected = false;
                    _selected = null;
                }
                if (value != null)
                {
                    _selected = value;
                    _selected.IsSelected = true;
                }
            }
        }

    }

}
