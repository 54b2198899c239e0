using System.ComponentModel;
using System.Runtime.CompilerServices;
using DalveTra.MeteoStation.Web.Models.Nitro;
using DalveTra.MeteoStation.Localization;
using Text = DalveTra.MeteoStation.Localization.Text;

namespace DalveTra.MeteoStation.Mobile.Models.Probe
{
    /// <summary>
    /// A chosen fertiliser: its definition, and the nitrogen percent the user may change (it
    /// starts from the definition's percent).
    /// </summary>
    public class FertilizerDefinitionModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public FertilizerDefinition Definition { get; }

        /// <summary>
        /// The localized fertiliser name, looked up as "FertilizerType" + the type.
        /// </summary>
        public string Name => Text.Nitro.ResourceManager.GetString($"FertilizerType{Definition.Type}");

        private double? customPercent;
        public double? CustomPercent
        {
            get => customPercent;
            set
            {
                if (customPercent == value)
                {
                    return;
                }

                customPercent = value;
                OnPropertyChanged();
            }
        }

        public FertilizerDefinitionModel(FertilizerDefinition definition)
        {
            Definition = definition;
            customPercent = definition?.NitrogenPercent;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
