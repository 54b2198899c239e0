// Stand-in for MAUI's Android application handler and animation ticker: the application gets a handler (as MauiApplication gives it on Android) whose context holds an animation manager ticking on the UI loop.
using System;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;

namespace Microsoft.Maui
{
    /// <summary>The application's handler; its platform object is the Android application.</summary>
    sealed class StandInApplicationHandler : ApplicationHandler
    {
        protected override object CreatePlatformElement() => MauiApplication.Current;
    }

    /// <summary>The app's services, plus the animation manager that MAUI's Android side provides.</summary>
    sealed class StandInServices : IServiceProvider
    {
        readonly IServiceProvider services;
        readonly IAnimationManager animationManager = new AnimationManager(new UiLoopTicker());

        public StandInServices(IServiceProvider services)
        {
            this.services = services;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IAnimationManager))
                return animationManager;
            return services.GetService(serviceType);
        }
    }

    /// <summary>Android's choreographer: frames on the UI loop, about 60 a second.</summary>
    sealed class UiLoopTicker : Ticker
    {
        bool running;

        public override bool IsRunning => running;

        public override void Start()
        {
            if (running)
                return;
            running = true;
            Next();
        }

        public override void Stop()
        {
            running = false;
        }

        void Next()
        {
            UiLoop.PostDelayed(TimeSpan.FromMilliseconds(1000.0 / MaxFps), () =>
            {
                if (!running)
                    return;
                Fire?.Invoke();
                if (running)
                    Next();
            });
        }
    }
}
