/*
 * Backs a view that asks for a nitrogen recommendation and saves it. Callers supply QueryTask and
 * SaveTask as delegates, and InvokeQuery and InvokeSave pass them to InvokeTask. InvokeTask runs
 * the delegate off the main thread while IsBusy blocks overlapping runs, then returns to the main
 * thread for OnFinishQuery or OnFinishSave. A query is attempted whenever IsReached or Yield
 * changes, and also through QueryCommand. The query result becomes Recommendation, which together
 * with Yield, Area and Fertilizer feeds derived text properties whose change events each input's
 * setter raises by hand.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Networking;
using CommunityToolkit.Mvvm.Messaging;
using DalveTra.MeteoStation.Web.Models.Nitro;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Localization;
using Text = DalveTra.MeteoStation.Localization.Text;

namespace DalveTra.MeteoStation.Mobile.Models.Probe
{
    public class TargetYieldRecommendationModel : INotifyPropertyChanged
    {
        #region Properties
        private Func<Task<StatusModel<NitrogenRecommendation>>> queryTask;
        public Func<Task<StatusModel<NitrogenRecommendation>>> QueryTask
        {
            get => queryTask;
            set
            {
                if (queryTask == value)
                {
                    return;
                }

                queryTask = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Each read builds a new Command with no can-execute check, so the busy and not-reached
        /// states are handled inside InvokeTask.
        /// </summary>
        public Command QueryCommand => new Command(InvokeQuery);

        private Func<Task<StatusModel>> saveTask;
        public Func<Task<StatusModel>> SaveTask
        {
            get => saveTask;
            set
            {
                if (saveTask == value)
                {
                    return;
                }

                saveTask = value;
                OnPropertyChanged();
                // Raising SaveCommand makes bindings read the property again and receive a fresh
                // Command over the new delegate.
                OnPropertyChanged(nameof(SaveCommand));
            }
        }
        /// <summary>
        /// Can execute only while IsBusy is false; because each read builds a new Command, a
        /// binding sees the current state when it reads the property again.
        /// </summary>
        public Command SaveCommand => new Command(InvokeSave, () => !IsBusy);

        private bool isReached;
        public bool IsReached
        {
            get => isReached;
            set
            {
                if (isReached == value)
                {
                    return;
                }

                isReached = value;
                OnPropertyChanged();
            }
        }

        private bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                if (isBusy == value)
                {
                    return;
                }

                isBusy = value;
                OnPropertyChanged();
            }
        }

        private bool canRetry;
        public bool CanRetry
        {
            get => canRetry;
            set
            {
                if (canRetry == value)
                {
                    return;
                }

                canRetry = value;
                OnPropertyChanged();
            }
        }

        private bool canSaveDemo;
        public bool CanSaveDemo
        {
            get => canSaveDemo;
            set
            {
                if (canSaveDemo == value)
                {
                    return;
                }

                canSaveDemo = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(CanSave));
            }
        }

        /// <summary>
        /// True when the session is not a demo or demo saving is allowed, and both a custom
        /// nitrogen percent and an area value are set. IsDemo, CanSaveDemo, Fertilizer and Area
        /// raise its change event, since it has no setter of its own.
        /// </summary>
        public bool CanSave =>
            (!IsDemo || CanSaveDemo) &&
            Fertilizer?.CustomPercent != null &&
            Area?.Value != null;

        private string message;
        public string Message
        {
            get => message;
            set
            {
                if (message == value)
                {
                    return;
                }

                message = value;
                OnPropertyChanged();
            }
        }

        private bool isNew;
        public bool IsNew
        {
            get => isNew;
            set
            {
                if (isNew == value)
                {
                    return;
                }

                isNew = value;
                OnPropertyChanged();
            }
        }

        private bool isDemo;
        public bool IsDemo
        {
            get => isDemo;
            set
            {
                if (isDemo == value)
                {
                    return;
                }

                isDemo = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(CanSave));
            }
        }

        private YieldRangeModel yield;
        public YieldRangeModel Yield
        {
            get => yield;
            set
            {
                if (yield == value)
                {
                    return;
                }

                yield = value;
                OnPropertyChanged();
                // Yield's own notification above already attempts a new query through
                // OnPropertyChanged; the derived texts are announced again only when a
                // recommendation exists.
                if (Recommendation != null)
                {
                    OnPropertyChanged(nameof(NitrogenComponentText));
                    OnPropertyChanged(nameof(NitrogenComponentSubText));
                    OnPropertyChanged(nameof(NitrogenComponentHint));
                    OnPropertyChanged(nameof(FertilizerRecommendationText));
                }
            }
        }

        private FertilizerDefinitionModel fertilizer;
        public FertilizerDefinitionModel Fertilizer
        {
            get => fertilizer;
            set
            {
                if (fertilizer == value)
                {
                    return;
                }

                // Unhooking the previous fertilizer before hooking the new one means only the
                // current instance's CustomPercent changes reach this model's notifications.
                if (fertilizer != null)
                {
                    fertilizer.PropertyChanged -= Fertilizer_PropertyChanged;
                }

                fertilizer = value;

                if (fertilizer != null)
                {
                    fertilizer.PropertyChanged += Fertilizer_PropertyChanged;
                }

                Fertilizer_NitrogenPercent_PropertyChanged();
            }
        }
        private void Fertilizer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(FertilizerDefinitionModel.CustomPercent))
            {
                Fertilizer_NitrogenPercent_PropertyChanged();
            }
        }
        /// <summary>
        /// Shared by the setter and by the CustomPercent handler, so replacing the fertilizer and
        /// editing its percent announce the same three properties.
        /// </summary>
        private void Fertilizer_NitrogenPercent_PropertyChanged()
        {
            OnPropertyChanged(nameof(Fertilizer));
            OnPropertyChanged(nameof(FertilizerRecommendationText));
            OnPropertyChanged(nameof(CanSave));
        }

        private AreaModel area;
        public AreaModel Area
        {
            get => area;
            set
            {
                if (area == value)
                {
                    return;
                }

                // Same hand-over as for Fertilizer: only the current area's Value changes reach
                // Area_Value_PropertyChanged.
                if (area != null)
                {
                    area.PropertyChanged -= Area_PropertyChanged;
                }

                area = value;

                if (area != null)
                {
                    area.PropertyChanged += Area_PropertyChanged;
                }

                Area_Value_PropertyChanged();
            }
        }
        private void Area_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AreaModel.Value))
            {
                Area_Value_PropertyChanged();
            }
        }
        private void Area_Value_PropertyChanged()
        {
            OnPropertyChanged(nameof(Area));
            OnPropertyChanged(nameof(FertilizerRecommendationText));
            OnPropertyChanged(nameof(CanSave));
        }

        private RecommendationModel recommendation;
        public RecommendationModel Recommendation
        {
            get => recommendation;
            set
            {
                if (recommendation == value)
                {
                    return;
                }

                recommendation = value;

                OnPropertyChanged();
                OnPropertyChanged(nameof(NitrogenComponentText));
                OnPropertyChanged(nameof(NitrogenComponentSubText));
                OnPropertyChanged(nameof(NitrogenComponentHint));
                OnPropertyChanged(nameof(FertilizerRecommendationText));
            }
        }

        public string NitrogenComponentText
        {
            get
            {
                if (Recommendation != null && Recommendation.Value.HasValue)
                {
                    // Area.Unit is read without a null check, so Area must already be set whenever
                    // a recommendation carries a value.
                    var rounded = AreaModel.RoundRecommendation(Recommendation.Value.Value, Area.Unit);
                    var perAreaSymbol = AreaModel.GetWeightPerAreaSymbol(Area.Unit);
                    return $"{rounded} {perAreaSymbol}";
                }

                return null;
            }
        }

        public string NitrogenComponentSubText
        {
            get
            {
                if (Recommendation != null && Recommendation.Value.HasValue)
                {
                    return Text.Nitro.FertilizerActiveIngredient;
                }

                return null;
            }
        }

        /// <summary>
        /// With a value, the hint starts with a line break and puts a blank line before any
        /// message. Without a value, as with the offline prompt from OnFinishQuery, the message is
        /// shown alone.
        /// </summary>
        public string NitrogenComponentHint
        {
            get
            {
                if (Recommendation == null)
                {
                    return null;
                }
                else if (Recommendation.Value.HasValue)
                {
                    return string.IsNullOrWhiteSpace(Recommendation.Message) ? Environment.NewLine : Environment.NewLine + Environment.NewLine + Recommendation.Message;
                }
                else
                {
                    return Recommendation.Message;
                }
            }
        }

        /// <summary>
        /// Converts nitrogen per area into an amount of product: the rounded recommendation,
        /// clamped at zero, times Area.Value, divided by CustomPercent / 100. If rounding yields
        /// 150 over an area of 10 at 27 percent, this gives 1500 / 0.27 = 5555.56, shown as 5.6 t;
        /// a liquid with density 1.3 would give 4273.5, shown as 4274 L.
        /// </summary>
        public string FertilizerRecommendationText
        {
            get
            {
                if (Area != null)
                {
                    if (Recommendation != null && Recommendation.Value.HasValue)
                    {
                        // The greater-than-zero test also rejects a null or zero percent, so the
                        // division below never divides by zero.
                        if (Fertilizer?.CustomPercent > 0)
                        {
                            var nitrogenPerArea = AreaModel.RoundRecommendation(Recommendation.Value.Value, Area.Unit);
                            nitrogenPerArea = Math.Max(0, nitrogenPerArea);

                            var wholeN = Area.Value * nitrogenPerArea;
                            var percentN = Fertilizer.CustomPercent / 100;
                            var amountAsKg = wholeN / percentN;

                            // amountAsKg is null only when Area.Value is null, and that case falls
                            // through to return null.
                            if (amountAsKg != null)
                            {
                                // Liquids with a positive density are always shown in whole
                                // liters. Other products below 1000 are shown in whole kilograms,
                                // and larger amounts in tonnes to one decimal.
                                if (Fertilizer.Definition?.IsLiquid == true && Fertilizer.Definition.Density > 0)
                                {
                                    amountAsKg /= Fertilizer.Definition.Density;
                                    amountAsKg = Math.Round(amountAsKg.Value, 0, MidpointRounding.AwayFromZero);
                                    return $"{amountAsKg} {Text.Measurement.MeasureUnitVolumeLiter}";
                                }
                                else if (amountAsKg < 1000)
                                {
                                    amountAsKg = Math.Round(amountAsKg.Value, 0, MidpointRounding.AwayFromZero);
                                    return $"{amountAsKg} {Text.Measurement.MeasureUnitWeightKg}";
                                }
                                else
                                {
                                    amountAsKg /= 1000;
                                    amountAsKg = Math.Round(amountAsKg.Value, 1, MidpointRounding.AwayFromZero);
                                    return $"{amountAsKg} {Text.Measurement.MeasureUnitWeightT}";
                                }
                            }
                        }
                    }
                }

                return null;
            }
        }
        #endregion
        #region EventHandlers
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Besides notifying, this is where queries start: every change of IsReached or Yield calls
        /// InvokeQuery, which does nothing while IsReached is false or a task is running.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            if (name == nameof(IsReached))
            {
                InvokeQuery();
            }
            if (name == nameof(Yield))
            {
                InvokeQuery();
            }
        }
        #endregion
        #region Helper methods
        private void InvokeQuery()
        {
            SaveCommand.ChangeCanExecute();
            InvokeTask(QueryTask, OnFinishQuery);
        }
        private void InvokeSave()
        {
            InvokeTask(SaveTask, OnFinishSave);
        }
        #endregion
        /// <summary>
        /// Runs on the main thread after the query task ends in any state. Result is read only
        /// after IsCompletedSuccessfully, so a faulted or canceled task goes to the failure branch
        /// without rethrowing.
        /// </summary>
        private async Task OnFinishQuery(Task<StatusModel<NitrogenRecommendation>> task)
        {
            if (task.IsCompletedSuccessfully && task.Result != null && task.Result.Success && task.Result.Data != null)
            {
                Recommendation = new RecommendationModel(task.Result.Data);
                CanRetry = false;
            }
            else
            {
                // On failure while offline, a message-only recommendation replaces the old one:
                // demo sessions get just the offline prompt, and others also get the save and
                // try-later prompts, one per line. Online failures clear the recommendation, and
                // in both cases CanRetry turns on.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    var message = IsDemo ? Text.Nitro.RecommendationQueryOfflinePrompt : string.Join(Environment.NewLine, new[]
                    {
                        Text.Nitro.RecommendationQueryOfflinePrompt,
                        Text.Nitro.RecommendationQuerySavePrompt,
                        Text.Nitro.RecommendationQueryLaterPrompt
                    });
                    Recommendation = new RecommendationModel { Message = message };
                }
                else
                {
                    Recommendation = null;
                }

                CanRetry = true;
            }

            // The demo-save permission is fetched with the current session token after every
            // query, successful or not; assigning it raises CanSave through CanSaveDemo.
            var isDemoAllowed = await new ProfileService(TokenServiceHelper.SessionToken).IsNitrogenRecommendationDemoFeatureAllowed();
            CanSaveDemo = isDemoAllowed;

            SaveCommand.ChangeCanExecute();
        }
        /// <summary>
        /// A successful save clears any error and broadcasts the result with the MessageShowProbe
        /// token. Otherwise Message takes the result's message if the task completed, the innermost
        /// exception's message if it faulted, and a TaskCanceledException message if it was
        /// canceled, since Exception is null then.
        /// </summary>
        private async Task OnFinishSave(Task<StatusModel> task)
        {
            if (task.IsCompletedSuccessfully && task.Result.Success)
            {
                Message = null;
                WeakReferenceMessenger.Default.Send(task.Result, "MessageShowProbe");
            }
            else
            {
                Message = task.IsCompletedSuccessfully ? task.Result.Message : (task.Exception?.GetBaseException() ?? new TaskCanceledException(task)).Message;
            }
        }

        /// <summary>
        /// Starts the command only when no task is running and IsReached is true; otherwise the
        /// call is dropped, not queued. IsBusy is set on the calling thread, so a second call right
        /// after sees it. onFinish is invoked but not awaited, so its work continues after IsBusy
        /// is already cleared.
        /// </summary>
        private void InvokeTask<T>(Func<Task<T>> command, Func<Task<T>, Task> onFinish)
        {
            if (IsBusy)
            {
                return;
            }

            if (IsReached)
            {
                IsBusy = true;
                Task.Run(async () =>
                {
                    // The command runs on a thread-pool thread. The busy flag is set by the caller
                    // before the command starts; the retry flag is only changed on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CanRetry = false;
                    });

                    var task = command();

                    try
                    {
                        await task;
                    }
                    finally
                    {
                        // The finally block posts the wrap-up whether the command completed,
                        // faulted or was canceled, so IsBusy is cleared and onFinish sees the task
                        // in its final state.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IsBusy = false;
                            onFinish(task);
                        });
                    }
                });
            }
        }
    }
}
