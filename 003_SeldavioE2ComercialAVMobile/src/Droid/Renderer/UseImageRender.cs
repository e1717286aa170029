/*
 * Adds drag and pinch-zoom to a UseImage on Android, but only when the element's ResizeEnable is
 * true. OnElementChanged reads that flag and creates a ScaleGestureDetector wired to the nested
 * ScaleListener. OnTouchEvent passes every event to the detector and then moves a shared offset,
 * mPosX/mPosY. A single tracked finger drives the offset while no pinch is running, and the pinch
 * focal point drives it during a pinch. ScaleListener multiplies the shared mScaleFactor, and
 * DrawChild translates and scales the canvas by this state before drawing the child. When the flag
 * is false, touch and drawing go straight to the base renderer.
 */
using System;
using Android.Content;
using Android.Views;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(UseImage), typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer.UseImageRender))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer
{
    public class UseImageRender : ImageRenderer
    {

        /// <summary>
        /// Sentinel meaning no finger is being tracked; Up and Cancel reset mActivePointerId to it.
        /// </summary>
        static int INVALID_POINTER_ID = -1;

        /// <summary>
        /// Copied from UseImage.ResizeEnable on each new element; it gates the touch tracking and
        /// the canvas transform in DrawChild.
        /// </summary>
        private bool podeScalar;

        private UseImage image;
        private Android.Widget.ImageView nativeImg;

        // The active pointer is the one currently moving our object.
        private int mActivePointerId = INVALID_POINTER_ID;

        /// <summary>
        /// Total translation in pixels that DrawChild applies; each Move adds its delta here.
        /// </summary>
        private float mPosX;
        private float mPosY;

        /// <summary>
        /// Last position of the tracked finger, so each Move can be turned into a delta.
        /// </summary>
        private float mLastTouchX;
        private float mLastTouchY;

        /// <summary>
        /// Last pinch focal point; it is the pan reference during a pinch and the scale pivot in
        /// DrawChild once the pinch ends.
        /// </summary>
        private float mLastGestureX;
        private float mLastGestureY;

        /// <summary>
        /// This image's zoom level, starting at 1; the nested ScaleListener updates it.
        /// </summary>
        private float mScaleFactor = 1.0f;
        /// <summary>
        /// Created only when ResizeEnable is true, so it stays null for images that cannot be
        /// resized.
        /// </summary>
        private ScaleGestureDetector mScaleDetector;

        public UseImageRender(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            // Base runs first so that Element and Control are set before they are read below.
            base.OnElementChanged(e);

            // Setup runs for every new element, so a reused renderer takes its setting.
            if (Element == null || e.NewElement == null)
                return;

            image = (UseImage)Element;
            nativeImg = Control;

            podeScalar = image.ResizeEnable;

            if (podeScalar)
            {
                // The listener gets this renderer so it can write mScaleFactor.
                mScaleDetector = new ScaleGestureDetector(base.Context, new ScaleListener(this));
            }
        }

        /// <summary>
        /// Returns the base result; the gesture code only updates the offset fields and requests
        /// redraws.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {

            if (podeScalar)
            {

                if (mScaleDetector != null)
                {
                    // Let the ScaleGestureDetector inspect all events.
                    mScaleDetector.OnTouchEvent(e);

                    // Masking removes the pointer-index bits, so PointerDown and PointerUp match
                    // their cases whichever finger caused them.
                    MotionEventActions actionMasked = e.Action & MotionEventActions.Mask;

                    switch (actionMasked)
                    {
                        case MotionEventActions.Down:
                            if (!mScaleDetector.IsInProgress)
                            {
                                // Remember where we started (for dragging)
                                mLastTouchX = e.GetX();
                                mLastTouchY = e.GetY();

                                // The first finger down becomes the tracked pointer for dragging.
                                mActivePointerId = e.GetPointerId(0);
                            }
                            break;

                        case MotionEventActions.PointerDown:
                            // When a second finger starts a pinch, seeding the focal point keeps
                            // the first pinch Move from jumping by the whole focus coordinate.
                            if (mScaleDetector.IsInProgress)
                            {
                                // Save the ongoing focal point
                                mLastGestureX = mScaleDetector.FocusX;
                                mLastGestureY = mScaleDetector.FocusY;
                            }
                            break;

                        // A drag uses the tracked finger, and a pinch pans by the focal point's
                        // movement; both add to mPosX/mPosY.
                        case MotionEventActions.Move:
                            if (!mScaleDetector.IsInProgress)
                            {
                                // Find the index of the active pointer and fetch its position
                                int pointerIndex = e.FindPointerIndex(mActivePointerId);

                                float touchX = e.GetX(pointerIndex);
                                float touchY = e.GetY(pointerIndex);

                                // Example: last X 100, new X 112, so dx is 12 and mPosX grows by
                                // 12.
                                float dx = touchX - mLastTouchX;
                                float dy = touchY - mLastTouchY;

                                mPosX += dx;
                                mPosY += dy;

                                // Invalidate schedules a redraw so DrawChild applies the new
                                // offset.
                                Invalidate();

                                // Remember this touch position for the next move event
                                mLastTouchX = touchX;
                                mLastTouchY = touchY;
                            }
                            else
                            {
                                // Get the current focal point
                                float focusX = mScaleDetector.FocusX;
                                float focusY = mScaleDetector.FocusY;

                                // Example: focus moving from (200, 300) to (205, 290) pans by (5,
                                // -10).
                                float fdx = focusX - mLastGestureX;
                                float fdy = focusY - mLastGestureY;

                                mPosX += fdx;
                                mPosY += fdy;

                                Invalidate();

                                // Remember this touch position for the next move event
                                mLastGestureX = focusX;
                                mLastGestureY = focusY;

                            }
                            break;

                        case MotionEventActions.Up:
                            mActivePointerId = INVALID_POINTER_ID;
                            break;
                        case MotionEventActions.Cancel:
                            mActivePointerId = INVALID_POINTER_ID;
                            break;
                        case MotionEventActions.PointerUp:
                            // The lifted finger's index is packed in the action bits; masking with
                            // PointerIndexMask and shifting by PointerIndexShift extracts it.
                            int liftedPointerIndex = (int)(e.Action & MotionEventActions.PointerIndexMask) >> (int)MotionEventActions.PointerIndexShift;
                            int pointerId = e.GetPointerId(liftedPointerIndex);

                            // If the tracked finger lifted, tracking passes to a remaining finger,
                            // and its position is re-read so the next Move does not jump.
                            if (pointerId == mActivePointerId)
                            {
                                // Picks index 1 when finger 0 lifted, otherwise index 0.
                                int newPointerIndex = liftedPointerIndex == 0 ? 1 : 0;
                                mLastTouchX = e.GetX(newPointerIndex);
                                mLastTouchY = e.GetY(newPointerIndex);
                                mActivePointerId = e.GetPointerId(newPointerIndex);
                            }
                            else
                            {
                                // Another finger lifted, so indices may have shifted; the tracked
                                // finger is found again by its id.
                                int tempPointerIndex = e.FindPointerIndex(mActivePointerId);
                                mLastTouchX = e.GetX(tempPointerIndex);
                                mLastTouchY = e.GetY(tempPointerIndex);
                            }
                            break;
                    }

                }
            }

            return base.OnTouchEvent(e);
        }

        /// <summary>
        /// Wraps the child draw in a translate-and-scale transform when resizing is enabled.
        /// </summary>
        protected override bool DrawChild(Android.Graphics.Canvas canvas, Android.Views.View child, long drawingTime)
        {
            if (podeScalar)
            {
                // Save and Restore keep the transform limited to this child's drawing.
                canvas.Save();

                canvas.Translate(mPosX, mPosY);

                // During a pinch the pivot is the live focal point; afterwards it is the last
                // recorded one. Example: factor 2 around (100, 100) draws point (150, 100) at
                // (200, 100).
                if (mScaleDetector.IsInProgress)
                {
                    canvas.Scale(mScaleFactor, mScaleFactor, mScaleDetector.FocusX, mScaleDetector.FocusY);
                }
                else
                {
                    canvas.Scale(mScaleFactor, mScaleFactor, mLastGestureX, mLastGestureY);
                }

                bool retVal = base.DrawChild(canvas, child, drawingTime);

                canvas.Restore();

                return retVal;
            }
            else
            {
                return base.DrawChild(canvas, child, drawingTime);
            }
        }

        /// <summary>
        /// Resolvendo o scalar
        /// </summary>
        private class ScaleListener : ScaleGestureDetector.SimpleOnScaleGestureListener
        {

            /// <summary>
            /// The listener is nested, so through this reference it can write the renderer's
            /// private mScaleFactor.
            /// </summary>
            private UseImageRender renderer;

            public ScaleListener(UseImageRender renderer)
            {
                this.renderer = renderer;
            }

            public override bool OnScale(ScaleGestureDetector detector)
            {
                // Events closer than 50 ms to the previous one are rejected, and the detector then
                // keeps accumulating scale until an event is accepted.
                if (detector.TimeDelta < 50 && detector.TimeDelta > 0)
                    return false;

                // Scale factors compound. Example: 1.0 × 1.2 gives 1.2, and 9 × 1.5 = 13.5 is then
                // capped at 10.
                renderer.mScaleFactor *= detector.ScaleFactor;

                // Don't let the object get too small or too large.
                renderer.mScaleFactor = Math.Max(0.1f, Math.Min(renderer.mScaleFactor, 10.0f));

                return true;
            }

        }
    }
}
