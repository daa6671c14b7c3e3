/*
 * Chooses a date-time output style for whatever code formats with it; each member's comment pairs
 * a sample input with its expected output.
 */
namespace GalriVia.DT
{
    public enum DTFormat
    {
        /// <summary>
        /// Default is zero, so an unset DTFormat value falls back to this style; it has no sample.
        /// </summary>
        Default,

        // 2015-3-15 21:15 => 3月15日 21:15
        DateTimeTerse,

        // 2015-3-15 21:15 => 3月15日 21时
        DateTimeTerseToH,

        // 2015-3-15 21:15 => 3月15日 21时15分
        DateTimeTerseToM,

        // 2015-3-15 21:15 => 2015年3月15日
        OnlyDate,

        // 2015-3-15 21:15:25 => 21:15:25
        OnlyTime,

        // 2015-3-15 21:15:25 => 2015年3月15日21时
        DateToH,

        // 2015-3-15 21:15:25 => 2015年3月15日21时15分
        DateToM,

        // 2015-3-15 21:15:25 => 3月15日21时15分
        DateToMWithoutYear,

        // 2015-3-15 21:15:25 => 21时
        OnlyTimeH,

        // 2015-3-15 21:15:25 => 21时15分
        OnlyTimeM
    }
}
