using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Alarm;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Nitro;
using Location = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Mobile.Models.Probe
{
    /// <summary>
    /// The field a probe collection is associated with (an existing one or a new one), with its
    /// name, area and the development stage chosen for it. The stages on offer come from the
    /// server's answer for the collected path (or the last answer kept in the cache).
    /// </summary>
    public class FieldVarietyModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public FertilizedField Field { get; }

        public bool IsNew { get; set; }

        public string Title { get; set; }

        public Style Style { get; set; }

        public AreaModel Area { get; }

        public string Name
        {
            get => Field.Name;
            set
            {
                if (Field.Name == value)
                {
                    return;
                }

                Field.Name = value;
                OnPropertyChanged();
            }
        }

        private IEnumerable<PlantDevelopmentStageModel> stages = Enumerable.Empty<PlantDevelopmentStageModel>();
        public IEnumerable<PlantDevelopmentStageModel> Stages
        {
            get => stages;
            private set
            {
                stages = value;
                OnPropertyChanged();
            }
        }

        private PlantDevelopmentStageModel stage;
        public PlantDevelopmentStageModel Stage
        {
            get => stage;
            set
            {
                if (stage == value)
                {
                    return;
                }

                stage = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsDevelopmentComplete));
            }
        }

        /// <summary>
        /// The first message the server sent with the stages, e.g. a warning that the chosen
        /// stage is outside the optimal range.
        /// </summary>
        private BasicEvent stageMessage;
        public BasicEvent StageMessage
        {
            get => stageMessage;
            private set
            {
                stageMessage = value;
                OnPropertyChanged();
            }
        }

        public bool IsDevelopmentComplete => Stage != null;

        public FieldVarietyModel(FertilizedField field, AreaUnit unit)
        {
            Field = field;
            Area = AreaModel.FromSquareMeters(field.Area, unit);
        }

        /// <summary>
        /// Asks for the development stages of this field along the given path; the stage the
        /// server proposes is preselected.
        /// </summary>
        public async Task InvokeQuery(IEnumerable<Location> points)
        {
            var request = new DevelopmentStageRequest
            {
                FieldID = IsNew ? null : Field.ID,
                Path = points.ToArray(),
                Variety = Field.CropVariety,
                SeedingDate = Field.SeedingDate
            };

            var result = await new NitroCacheService(TokenServiceHelper.SessionToken).StageOrDefault(request);
            var response = result.Data;
            if (response?.Stages == null)
            {
                return;
            }

            Stages = PlantDevelopmentStageModel.Create(response.Stages, response.StageRanges ?? DevelopmentStageResponse.DefaultRanges).ToArray();
            Stage = Stages.FirstOrDefault(x => x.Stage == response.Stage) ?? Stage;
            StageMessage = response.Messages?.FirstOrDefault();
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
