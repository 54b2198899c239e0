/*
 * Gathers the readings, the chosen field and the target-yield inputs of one recommendation flow
 * and turns them into a NitrogenRecommendationRequest on demand. The constructor hands TargetYield
 * two delegates: one queries the recommendation service and one saves through the cache service.
 * Each delegate builds a fresh request from the current state when it is invoked, so changes made
 * before the call are included. Both requests carry the same requestID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using DalveTra.MeteoStation.Mobile.Models.NitroTester;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Nitro.Services.Nitro;
using DalveTra.MeteoStation.Web.Models.Nitro;

namespace DalveTra.MeteoStation.Mobile.Models.Probe
{
    /// <summary>
    /// What the steps after a probe collection fill in: the readings, the field they belong to
    /// and the target yield. The recommendation is queried, and saved (or queued while offline),
    /// with one request built from all of them.
    /// </summary>
    public class RecommendationFlowModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// One ID for every query and the save of this flow, so the server and the pending cache
        /// see them as one request.
        /// </summary>
        private readonly string requestID = Guid.NewGuid().ToString();

        /// <summary>
        /// May be null; CreateRequest then sends no source type or source ID.
        /// </summary>
        public ICollectorService Service { get; }

        private IEnumerable<ProbeRecord> readings = Enumerable.Empty<ProbeRecord>();
        public IEnumerable<ProbeRecord> Readings
        {
            get => readings;
            set
            {
                // Null becomes an empty sequence, so CreateRequest can filter it without a check.
                readings = value ?? Enumerable.Empty<ProbeRecord>();
                OnPropertyChanged();
            }
        }

        private FieldVarietyModel field;
        public FieldVarietyModel Field
        {
            get => @field;
            set
            {
                if (@field == value)
                {
                    return;
                }

                @field = value;
                OnPropertyChanged();
            }
        }

        public TargetYieldRecommendationModel TargetYield { get; } = new TargetYieldRecommendationModel();

        public RecommendationFlowModel(ICollectorService service)
        {
            Service = service;

            // Both delegates build the request when TargetYield invokes them, not here, so the
            // readings, field and yield chosen by then are included; each call creates its service
            // with the session token current at that moment.
            TargetYield.QueryTask = () => new NitrogenRecommendationService(TokenServiceHelper.SessionToken).Query(CreateRequest());
            TargetYield.SaveTask = () => new NitroCacheService(TokenServiceHelper.SessionToken).CreateOrSave(CreateRequest());
        }

        private NitrogenRecommendationRequest CreateRequest()
        {
            var fertilizer = TargetYield.Fertilizer;

            // FieldID is sent only for an existing field; a new or missing field gives null. Only
            // valid readings are sent. Area prefers the area entered for the target yield,
            // converted to square metres, and otherwise takes the field's stored area, which
            // FieldVarietyModel also reads as square metres. The fertiliser is rebuilt with the
            // user's percent, or with the definition's percent when that was cleared.
            return new NitrogenRecommendationRequest
            {
                ID = requestID,
                FieldID = Field?.IsNew == false ? Field.Field.ID : null,
                SourceType = Service?.DeviceManufacturer,
                SourceID = Service?.DeviceName,
                Readings = Readings
                    .Where(x => x.IsValid)
                    .Select(x => new ProbeReading
                    {
                        Battery = x.Tester?.Data?.Battery,
                        Chlorophyll = x.Tester?.Data?.Spad,
                        Temperature = x.Tester?.Data?.Temperature,
                        Timestamp = x.Tester?.TimeStamp,
                        Location = x.Position?.Data?.ToLocation()
                    })
                    .ToArray(),
                Name = Field?.Name,
                Crop = Field?.Field.CropVariety?.Type,
                Variety = Field?.Field.CropVariety?.Variety,
                VarietyName = Field?.Field.CropVariety?.LocalizedName,
                DevelopmentStage = Field?.Stage?.Stage,
                SeedingDate = Field?.Field.SeedingDate,
                MinimumYield = TargetYield.Yield?.LowerBoundary,
                Area = TargetYield.Area != null ? AreaModel.ToSquareMeters(TargetYield.Area.Value, TargetYield.Area.Unit) : Field?.Field.Area,
                Fertilizer = fertilizer == null ? null : new FertilizerDefinition(
                    fertilizer.Definition.Type,
                    fertilizer.CustomPercent ?? fertilizer.Definition.NitrogenPercent,
                    fertilizer.Definition.IsLiquid,
                    fertilizer.Definition.Density)
            };
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
