/*
 * States of a tester reader, numbered from 0 for Lost up to 3 for Calibrated.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Probe;

public enum TesterReaderState
{
    Lost = 0,
    Dirty = 1,
    Clean = 2,
    Calibrated = 3
}
