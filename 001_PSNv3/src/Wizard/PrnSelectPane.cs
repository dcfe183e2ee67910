namespace PSNv3.Wizard
{
    public class PrnSelectPane : WizardBase
    {
        public PrnSelectPane(WizardPanelController controller, DevInfo devinfo)
            : base(controller, devinfo)
        {
        }
    }
}
