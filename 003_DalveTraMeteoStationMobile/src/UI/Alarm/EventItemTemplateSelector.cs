/*
 * Picks the row view for an alarm event list. EventItemModel items get an EventItemTemplate view
 * and GroupItemModel items get an AlarmStateItemTemplate view.
 */
using DalveTra.MeteoStation.Mobile.Models.Alarm;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm
{
    public class EventItemTemplateSelector : DataTemplateSelector
    {
        #region Properties

        public DataTemplate EventItemTemplate { get; private set; }

        public DataTemplate AlarmStateItemTemplate { get; private set; }

        #endregion

        #region Constructor

        public EventItemTemplateSelector()
        {
        }

        #endregion

        #region Methods

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is EventItemModel)
            {
                // The template is built on the first match and kept in the property, so later
                // items share one DataTemplate instance.
                EventItemTemplate = EventItemTemplate ?? new DataTemplate(typeof(EventItemTemplate));
                return EventItemTemplate;
            }

            if (item is GroupItemModel)
            {
                AlarmStateItemTemplate = AlarmStateItemTemplate ?? new DataTemplate(typeof(AlarmStateItemTemplate));
                return AlarmStateItemTemplate;
            }

            // Any other item type, and null, gets no template.
            return null;
        }

        #endregion
    }
}
