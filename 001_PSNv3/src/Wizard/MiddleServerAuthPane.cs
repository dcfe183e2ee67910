namespace PSNv3.Wizard
{
    public class MiddleServerAuthPane : WizardBase
    {
        public MiddleServerAuthPane(WizardPanelController controller, DevInfo devinfo)
            : base(controller, devinfo)
        {
        }
    }
}
