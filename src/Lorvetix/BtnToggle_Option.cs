/*
 * A toggle option that passes its toggling to the parent group's OnSelect and hands itself over as
 * the selected option.
 */
namespace Lorvetix
{
    public class BtnToggle_Option : BtnToggle
    {
        public BtnGroupToggle parent;

        protected override void InternalToggle()
        {
            parent.OnSelect(this);
        }
    }
}
