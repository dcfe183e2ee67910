namespace PSNv3.Wizard
{
    public class SpecifyDevNamePane : WizardBase
    {
        public SpecifyDevNamePane(WizardPanelController controller, DevInfo devinfo)
            : base(controller, devinfo)
        {
        }
    }
}
