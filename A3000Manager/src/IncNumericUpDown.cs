using System;
using System.Windows.Forms;

namespace A3000.Manager
{
    /// <summary>
    /// NumericUpDown, dessen Pfeiltasten auf das Raster von Increment springen: ein Wert zwischen zwei
    /// Schritten geht mit "auf" zum nächsten, mit "ab" zum vorigen Vielfachen von Increment.
    /// </summary>
    public class IncNumericUpDown : NumericUpDown
    {
        public override void UpButton()
        {
            if (UserEdit)
                ValidateEditText();
            decimal step = Increment;
            decimal next = step > 0 ? (Math.Floor(Value / step) + 1) * step : Value;
            Value = Math.Min(Maximum, Math.Max(Minimum, next));
        }

        public override void DownButton()
        {
            if (UserEdit)
                ValidateEditText();
            decimal step = Increment;
            decimal next = step > 0 ? (Math.Ceiling(Value / step) - 1) * step : Value;
            Value = Math.Min(Maximum, Math.Max(Minimum, next));
        }
    }
}
