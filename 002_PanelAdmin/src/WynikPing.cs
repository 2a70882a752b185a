namespace PanelAdmin
{
}
