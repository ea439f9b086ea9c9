/*
 * Declares two delegate signatures whose argument types come from MapWinGisIT.
 */
using MapWinGisIT;


namespace ZALROVEX
{
    public delegate void AreaVettChangedEventHandler(object sender, AreaEventArgs e);
    public delegate void DistanceVettChangedEventHandler(object sender, DistanceEventArgs e);
}
