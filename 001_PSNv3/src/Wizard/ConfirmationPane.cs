namespace PSNv3.Wizard
{
    public class ConfirmationPane : WizardBase
    {
        public ConfirmationPane(WizardPanelController controller, DevInfo devinfo)
            : base(controller, devinfo)
        {
        }
    }
}
