/*
 * Four delegate types for change events, each taking the sender and its own event-args type.
 */
namespace MapWinGisIT
{
    public delegate void ToolGISITChangedEventHandler(object sender, ToolGISITEventArgs e);

    public delegate void AngleChangedEventHandler(object sender, AngleEventArgs e);

    public delegate void DistanceChangedEventHandler(object sender, DistanceEventArgs e);

    public delegate void AreaChangedEventHandler(object sender, AreaEventArgs e);
}
