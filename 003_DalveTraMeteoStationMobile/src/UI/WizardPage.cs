using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.UI.TriggerActions;
using iOS = Microsoft.Maui.Controls.PlatformConfiguration.iOS;

namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// Children holds only the visible page and, during a transition, its neighbour; the full sequence
/// lives in pages and pageOrder.
/// </summary>
public class WizardPage : TabbedPage
{
	bool isInitialized;
	List<StepPage> pages;
	string[] pageOrder;

	internal event CancelEventHandler? SkipPageRequested;
	internal event CancelEventHandler? NextPageRequested;
	internal event CancelEventHandler? PreviousPageRequested;
	internal event CancelEventHandler? FinishRequested;

	public bool AutoTransition { get; set; } = true;

	/// <summary>
	/// Tells the page-changed handler which end of Children holds the page being left.
	/// </summary>
	bool isLastStepForward = true;

	public static readonly Color GradientStartColor = (Color)Application.Current.Resources["colorWizardGradientStart"];
	public static readonly Color GradientEndColor = (Color)Application.Current.Resources["colorWizardGradientEnd"];

	public WizardPage()
	{
		NavigationPage.SetHasNavigationBar(this, false);
		Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
	}

	protected override bool OnBackButtonPressed()
	{
		// A page that prompts on exit handles back itself, and its result is returned.
		if (CurrentPage is StepPage step && step.PromptOnExit)
			return step.SendBackButtonPressed();
		else
		{
			if (CurrentPage is StepPage stepPage)
				stepPage.CleanUpOnDisappearing();

			return base.OnBackButtonPressed();
		}
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();

		if (isInitialized)
			return;

		// Every child must be a StepPage, or the cast throws.
		pages = Children.Cast<StepPage>().ToList();
		// Ids combine type name and page Id, so two pages of the same type still get distinct
		// entries.
		pageOrder = pages.Select(t => GetPageId(t)).ToArray();

		foreach (var page in pages)
		{
			IntroducePage(page);
			SubscribeSteps(page);
		}

		// Remove all pages, but leaving the first one.
		for (int i = pages.Count - 1; i > 0; i--)
			Children.Remove(pages[i]);

		// Set current page to the first one
		CurrentPage = pages.First();

		// Removes the page just left, once the transition is over. Forward steps append, so the
		// old page is first; backward steps insert at 0, so it is last.
		CurrentPageChanged += async (s, e) =>
		{
			// After the page transition has ended, remove the last and therefore inactive page
			await Task.Delay(500);

			// With only one child there is no old page to remove.
			if (Children.Count > 1)
			{
				if (isLastStepForward)
				{
					Children.Remove(Children.FirstOrDefault());
				}
				else
				{
					Children.Remove(Children.LastOrDefault());
				}
			}
		};

		// Initialize the first page. The other pages will be initialized
		// when they are shown.
		(CurrentPage as StepPage)!.InitializeOnAppearing();

		// Set last so that a second OnAppearing does not rebuild pages or add the handler again.
		isInitialized = true;
	}

	void IntroducePage(StepPage page)
	{
		// The last page is designated as the Finish page. No back button.
		if (page == pages.Last())
		{
			page.AllowFinish = true;
			// Automatically add back and next buttons except for the first and last page respectively
		}
		else if (!page.ManuallyManageButtons)
		{
			// The first page never gets an automatic back button.
			if (page != pages.First())
				page.AllowBack = true;

			page.AllowNext = true;
		}
	}

	string GetPageId(Page page)
	{
		return $"{page!.GetType().Name}{page.Id}";
	}

	void SubscribeSteps(StepPage page)
	{
		if (page is not null)
		{
			page.Back += StepPage_Back;
			page.Next += StepPage_Next;
			page.Skip += StepPage_Skip;
			page.Finish += StepPage_Finish;
		}
	}

	void UnsubscribeSteps(StepPage page)
	{
		if (page is not null)
		{
			page.Back -= StepPage_Back;
			page.Next -= StepPage_Next;
			page.Skip -= StepPage_Skip;
			page.Finish -= StepPage_Finish;
		}
	}

	void StepPage_Back(object? sender, EventArgs e)
	{
		(CurrentPage as StepPage)!.Message = string.Empty;

		var cea = new CancelEventArgs();
		PreviousPageRequested?.Invoke(sender, cea);

		if (!cea.Cancel && AutoTransition)
			TransitionToAdjacentPage(false);
	}

	void StepPage_Next(object? sender, EventArgs e)
	{
		var stepPage = CurrentPage as StepPage;

		stepPage!.Message = string.Empty;

		// StartActivity runs before the handlers, so it runs even when a handler cancels.
		stepPage.StartActivity();

		var cea = new CancelEventArgs();
		NextPageRequested?.Invoke(sender, cea);

		if (!cea.Cancel && AutoTransition)
			TransitionToAdjacentPage(true);
	}

	void StepPage_Skip(object? sender, EventArgs e)
	{
		var cea = new CancelEventArgs();
		SkipPageRequested?.Invoke(sender, cea);

		if (!cea.Cancel && AutoTransition)
			TransitionToAdjacentPage(true);
	}

	void StepPage_Finish(object? sender, EventArgs e)
	{
		var cea = new CancelEventArgs();
		FinishRequested?.Invoke(sender, cea);
	}

	/// <summary>
	/// Method that allows external code to handle when a transition will occur.
	/// Useful when handling the transition manually without the button being clicked.
	/// </summary>
	public void TransitionToAdjacentPage(bool isNext)
	{
		// Find the index of the next/previous page
		var pageIndex = Array.IndexOf(pageOrder, GetPageId(CurrentPage)) + (isNext ? 1 : -1);
		// Stepping past either end of the sequence throws an out-of-range exception.
		var page = pages[pageIndex];

		TransitionToPage(page, isNext);
	}

	public void TransitionToPage(StepPage page, bool asNext)
	{
		// Must be set before CurrentPage changes, because the page-changed handler reads it.
		isLastStepForward = asNext;

		// Forward pages go at the end and backward pages at the start, matching the removal in the
		// page-changed handler.
		if (asNext)
			Children.Add(page);
		else
			Children.Insert(0, page);

		var oldPage = CurrentPage as StepPage;
		CurrentPage = page;

		page.InitializeOnAppearing();

		// HACK: This fixes a bug on iOS (latest as of this date) that causes an UISheetPresentationController detentIdentifier animation constraints conflict on the next page
		if (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS)
		{
			// After 500 ms, cleanup of the old page is marshalled back to the main thread.
			ETask.Run(async () =>
			{
				await Task.Delay(500);
				MainThread.BeginInvokeOnMainThread(() =>
				{
					oldPage?.CleanUpOnDisappearing();
				});
			});
		}
	}

	/// <summary>
	/// Before the wizard has appeared, the page goes only into Children and is picked up on first
	/// appearance.
	/// </summary>
	public void IntroducePage(StepPage page, bool asNext)
	{
		// Also need to add it in the page order list
		if (pageOrder is not null)
		{
			// The page is inserted after the current page when asNext is true, and before it
			// otherwise.
			var currentPageIndex = Array.IndexOf(pageOrder, GetPageId(CurrentPage));
			if (asNext)
				currentPageIndex++;

			pages.Insert(currentPageIndex, page);

			// Update the page order with the new pages included
			pageOrder = pages.Select(t => GetPageId(t)).ToArray();

			IntroducePage(page);
			SubscribeSteps(page);
		}
		else
		{
			Children.Insert(0, page);
		}
	}

	/// <summary>
	/// Removes the page from the stack of pages.
	/// </summary>
	/// <remarks>
	/// Call before the page is "passed" in the wizard.
	/// </remarks>
	public void ExcludePage(StepPage page)
	{
		if (pageOrder is not null)
		{
			// Only pages not yet visited should be excluded; the current child is not removed
			// here.
			var pageIndex = Array.IndexOf(pageOrder, GetPageId(page));
			if (pageIndex >= 0)
			{
				// Remove the page from the pages
				pages.RemoveAt(pageIndex);

				// Update the page order with the new pages included
				pageOrder = pages.Select(t => GetPageId(t)).ToArray();

				UnsubscribeSteps(page);
			}
		}
		else
		{
			Children.Remove(page);
		}
	}

	/// <summary>
	/// Makes page enforce order.
	/// </summary>
	/// <remarks>
	/// Page indexes are only updated if both pages are in the wizard. This means you can make two pages enforce order even if they are not adjacent pages in the wizard,
	/// but the relative order between them will not change.
	/// </remarks>
	public void EnforceOrder(StepPage lower, StepPage higher)
	{
		if (pageOrder is not null)
		{
			var lowerIndex = Array.IndexOf(pageOrder, GetPageId(lower));
			var higherIndex = Array.IndexOf(pageOrder, GetPageId(higher));
			// Nothing happens when either page is missing or the two are already in order.
			if (lowerIndex >= 0 && higherIndex >= 0 && higherIndex < lowerIndex)
			{
				Swap(lower, higher);
			}
		}
	}

	/// <summary>
	/// Swaps the order of two pages
	/// </summary>
	/// <remarks>
	/// Page indexes are only updated if both pages are in the wizard. Also, it is not desirable to use this on the same pair of pages multiple times.
	/// </remarks>
	public void Swap(StepPage a, StepPage b)
	{
		if (pageOrder is not null)
		{
			var aIndex = Array.IndexOf(pageOrder, GetPageId(a));
			var bIndex = Array.IndexOf(pageOrder, GetPageId(b));
			if (aIndex >= 0 && bIndex >= 0)
			{
				var higher = Math.Max(aIndex, bIndex);
				var lower = Math.Min(aIndex, bIndex);
				var higherPage = pages[higher];
				var lowerPage = pages[lower];

				// The higher index is removed first so the lower index stays valid.
				pages.RemoveAt(higher);
				pages.RemoveAt(lower);

				// Example: with a at 1 and b at 3, after the swap b is at 1 and a is at 3.
				pages.Insert(lower, higherPage);
				pages.Insert(higher, lowerPage);

				// Update the page order with the new pages included
				pageOrder = pages.Select(t => GetPageId(t)).ToArray();

				// Button flags are set again for the new positions; flags already set are not
				// cleared.
				IntroducePage(higherPage);
				IntroducePage(lowerPage);
			}
		}
	}

	protected override StepPage CreateDefault(object item)
	{
		return new StepPage();
	}
}
