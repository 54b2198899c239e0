/*
 * Decides early in each touch gesture whether this view keeps it or lets parent views take it. A
 * down event records the start point. Each later move measures how far the first pointer has
 * travelled: mostly horizontal travel traps the gesture by forbidding parents to intercept, and
 * vertical travel releases it to them. Once made, the decision holds until up or cancel resets all
 * state. Every event still reaches the base handler.
 */
#region

using System;
using Android.Content;
using Android.Views;
using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms.Platform.Android;

#endregion

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    /// <summary>
    /// Allows to handle and prevent sensitive events floating up to parent views.
    /// </summary>
    public class GestureTrapRenderer : ViewRenderer<GestureTrap, View>
    {
        public GestureTrapRenderer(Context context) : base(context)
        {
        }

        #region Shared addon

        /// <summary>
        /// Only the first pointer's coordinates are read.
        /// </summary>
        private const int FINGER_INDEX = 0;
        /// <summary>
        /// Horizontal travel from the start point above which the gesture is kept by this view.
        /// </summary>
        private float trapThreshold = 4;
        /// <summary>
        /// Vertical travel from the start point above which the gesture is handed back to parents.
        /// </summary>
        private float releaseThreshold = 2;
        /// <summary>
        /// True from a recorded start until the gesture ends; isReleased and isTrapped hold the
        /// decision, at most one of them set per gesture.
        /// </summary>
        private bool isRunning = false;
        private bool isReleased = false;
        private bool isTrapped = false;
        /// <summary>
        /// Start point of the running gesture; null while none is running.
        /// </summary>
        private float? initialX;
        private float? initialY;

        public override bool OnTouchEvent(MotionEvent e)
        {
            var index = FINGER_INDEX;

            var action = e.ActionMasked;
            // Other actions go straight to the base handler and leave the tracking state
            // unchanged.
            if (action != MotionEventActions.Down && action != MotionEventActions.Up &&
                action != MotionEventActions.Move && action != MotionEventActions.Cancel &&
                action != MotionEventActions.Pointer1Down && action != MotionEventActions.Pointer1Up)
            {
                return base.OnTouchEvent(e);
            }

            // Ending or cancelling clears all state and lets parents intercept again, so the next
            // gesture is decided anew.
            if (e.ActionMasked.HasFlag(MotionEventActions.Up) || e.ActionMasked.HasFlag(MotionEventActions.Pointer1Up) ||
                e.ActionMasked.HasFlag(MotionEventActions.Cancel))
            {
                this.isRunning = false;
                this.isReleased = false;
                this.isTrapped = false;
                this.initialX = null;
                this.initialY = null;
                this.RequestDisallowInterceptTouchEvent(false);
                return base.OnTouchEvent(e);
            }

            var x = e.GetX(index);
            var y = e.GetY(index);

            if (e.ActionMasked.HasFlag(MotionEventActions.Down) || e.ActionMasked.HasFlag(MotionEventActions.Pointer1Down))
            {
                if (isRunning)
                {
                    // Absolute travel, so moving left or right counts the same.
                    var diffX = Math.Abs(x - initialX.Value);
                    var diffY = Math.Abs(y - initialY.Value);

                    if (e.ActionMasked.HasFlag(MotionEventActions.Move))
                    {
                        // After a decision, later moves only repeat it, keeping the parents'
                        // interception setting stable.
                        if (this.isTrapped || this.isReleased)
                        {
                            if (this.isTrapped)
                                this.RequestDisallowInterceptTouchEvent(true);
                            else
                                this.RequestDisallowInterceptTouchEvent(false);
                            return base.OnTouchEvent(e);
                        }

                        var releaseExceeded = diffY > this.releaseThreshold;
                        var trapExceeded = diffX > this.trapThreshold;

                        if (releaseExceeded || trapExceeded)
                        {
                            // When both pass, horizontal must beat vertical by more than
                            // releaseThreshold: diffX 10, diffY 3 gives 7 > 2, trapped; diffX 5,
                            // diffY 4 gives 1, released.
                            if (releaseExceeded && trapExceeded)
                                trapExceeded = diffX - diffY > releaseThreshold;

                            if (trapExceeded)
                            {
                                this.isTrapped = true;
                                this.RequestDisallowInterceptTouchEvent(true);
                            }
                            else
                            {
                                this.isReleased = true;
                                this.RequestDisallowInterceptTouchEvent(false);
                            }
                        }
                        else
                        {
                            // While undecided, parents are kept from intercepting so they cannot
                            // take the gesture before it is judged.
                            this.RequestDisallowInterceptTouchEvent(true);
                        }
                    }
                }
                else
                {
                    // A new gesture clears the previous decision and records where it began.
                    isRunning = true;
                    this.isReleased = false;
                    this.isTrapped = false;
                    initialX = x;
                    initialY = y;
                }
            }

            return base.OnTouchEvent(e);
        }

        #endregion
    }
}
