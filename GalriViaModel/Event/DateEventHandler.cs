/*
 * Handler signature shared by DateTrigger's day, week, month and year events.
 */
namespace GalriVia.Model.Event
{
    public delegate void DateEventHandler(object sender, DateEventArgs args);
}
