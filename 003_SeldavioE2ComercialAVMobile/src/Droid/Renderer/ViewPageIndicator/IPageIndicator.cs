/*
 * Declares the contract for an Android page indicator that is bound to a ViewPager, along with
 * four event-handler delegate types. The interface extends ViewPager.IOnPageChangeListener and
 * IJavaObject, so an implementation must be a Java-bridged object that can receive the pager's
 * page-change callbacks itself. SetViewPager has an overload that also takes a starting position.
 */
using Android.Runtime;
using Android.Support.V4.View;
using System;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer.ViewPageIndicator
{
    public interface IPageIndicator : IJavaObject, IDisposable, ViewPager.IOnPageChangeListener
    {
        void SetViewPager(ViewPager view);

        void SetViewPager(ViewPager view, int initialPosition);

        int CurrentItem { get; set; }

        void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener);

        void NotifyDataSetChanged();
    }

    public delegate void PageScrollStateChangedEventHandler(object sender, PageScrollStateChangedEventArgs args);
    public delegate void PageScrolledEventHandler(object sender, PageScrolledEventArgs args);
    public delegate void PageSelectedEventHandler(object sender, PageSelectedEventArgs args);
    public delegate void TabReselectedEventHandler(object sender, TabReselectedEventArgs args);
}
