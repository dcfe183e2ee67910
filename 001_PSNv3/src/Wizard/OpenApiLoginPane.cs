namespace PSNv3.Wizard
{
    public class OpenApiLoginPane : WizardBase
    {
        public OpenApiLoginPane(WizardPanelController controller, DevInfo devinfo)
            : base(controller, devinfo)
        {
        }
    }
}
