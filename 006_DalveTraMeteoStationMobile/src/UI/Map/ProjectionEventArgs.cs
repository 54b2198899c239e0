/*
 * Event data that carries one IProjection, given at construction and replaceable afterwards
 * through the public setter.
 */
using System;

using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    public class ProjectionEventArgs : EventArgs
    {
        public IProjection Projection { get; set; }

        public ProjectionEventArgs (IProjection projection)
        {
            Projection = projection;
        }
    }
}
