namespace PSNv3.Wizard
{
    public class ErrorPane : WizardBase
    {
        public ErrorPane(WizardPanelController controller, DevInfo devinfo)
            : base(controller, devinfo)
        {
        }
    }
}
