namespace PSNv3.Wizard
{
    public class CompletePane : WizardBase
    {
        public CompletePane(WizardPanelController controller, DevInfo devinfo)
            : base(controller, devinfo)
        {
        }
    }
}
