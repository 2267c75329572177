/*
 * Turns Unity EventSystem pointer callbacks into a touch button's held state plus per-frame press,
 * release and click stamps, and swaps the base image between the normal sprite with its tint and
 * the pressed sprite with pressedColor. Pointer down starts a press through OnPressAtPosition,
 * drag feeds the position in again, and pointer up, or exit when swipeOut is off, goes through
 * HandleRelease. Each event stores Time.frameCount, and the LastFrame properties compare that
 * stamp with the previous frame number, so a caller polling once per frame sees each event exactly
 * once, one frame after it happened.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TouchControlsKit
{
	public class TCKButton : ControllerBase, IPointerDownHandler, IPointerClickHandler, IDragHandler, IPointerUpHandler, IPointerExitHandler
    {
        //#######################//

        public Color32 pressedColor = new Color32( 255, 255, 255, 165 );

        //#######################//

        [FieldLabel("Normal Button")]
        public Sprite normalSprite;

        [FieldLabel("Pressed Button")]
        public Sprite pressedSprite;

        //#######################//

        public bool swipeOut;

        //#################################//

        int beganFrame = -1, endedFrame = -1, clickFrame = -1;

        //#################################//

        internal bool IsPressed
        {
            get { return heldDown; }
        }

        internal bool PressedLastFrame
        {
            // A press stamped at frame 100 reads true only while Time.frameCount is 101; at 100 or
            // 102 it reads false.
            get { return beganFrame == Time.frameCount - 1; }
        }

        internal bool ReleasedLastFrame
        {
            get { return endedFrame == Time.frameCount - 1; }
        }

        internal bool ClickedLastFrame
        {
            get { return clickFrame == Time.frameCount - 1; }
        }

        //#################################//

        protected override void OnTouchCancelledReset()
		{
			base.HandleRelease();

			endedFrame = Time.frameCount;

			ResetToNormalLook();
		}
        protected void ResetToNormalLook()
        {
            baseImage.sprite = normalSprite;
            // When the control is not visible, the colour becomes fully transparent while the
            // sprite and state still update.
            baseImage.color = visible ? baseImageColor : ( Color32 )Color.clear;
        }

        protected void HandleCancelReset()
		{
			base.HandleRelease();

			endedFrame = Time.frameCount;

			ResetToNormalLookOnCancel();
		}
        protected void HandleInterruptReset()
		{
			base.HandleRelease();

			endedFrame = Time.frameCount;

			ResetToNormalLookOnCancel();
		}
        protected void HandleLostReset()
		{
			base.HandleRelease();

			endedFrame = Time.frameCount;

			ResetToNormalLookOnCancel();
		}
        protected void ResetToNormalLookOnCancel()
        {
            baseImage.sprite = normalSprite;
            baseImage.color = visible ? baseImageColor : ( Color32 )Color.clear;
        }

        protected override void HandleDisableReset()
		{
			base.HandleRelease();

			endedFrame = Time.frameCount;

			ResetToNormalLookOnDisable();
		}
        protected void ResetToNormalLookOnDisable()
        {
            baseImage.sprite = normalSprite;
            baseImage.color = visible ? baseImageColor : ( Color32 )Color.clear;
        }

        protected void HandleEndReset()
		{
			base.HandleRelease();

			endedFrame = Time.frameCount;

			ResetToNormalLookOnClick();
		}

        public void OnPointerDown( PointerEventData evd )
		{
			// While a press is held, further pointers are ignored, so only the pointer whose id
			// was stored here drives the button.
			if( !heldDown ) { activePointerId = evd.pointerId; OnPressAtPosition( evd.position ); }
		}
		protected override void OnPressAtPosition( Vector2 pos )
		{
			base.OnPressAtPosition( pos );
            // The base call runs first on every press or drag, but the state and beganFrame change
            // only on the first call, so dragging never restamps the press.
            if( !heldDown )
            {
                heldDown      = true;
                touchPhase    = TouchState.Began;
                beganFrame    = Time.frameCount;

                ShowPressedLookOnBegin();
            }
        }
        protected void ShowPressedLookOnBegin()
        {
            baseImage.sprite = pressedSprite;
            baseImage.color = visible ? pressedColor : ( Color32 )Color.clear;
        }

		protected override void OnEndAtPosition( Vector2 pos )
		{
			base.OnEndAtPosition( pos );
            if( heldDown )
            {
                heldDown      = false;
                touchPhase    = TouchState.Ended;
                endedFrame    = Time.frameCount;

                ResetToNormalLookOnClick();
            }
        }
        protected void ShowPressedLookOnPress()
        {
            baseImage.sprite = pressedSprite;
            baseImage.color = visible ? pressedColor : ( Color32 )Color.clear;
        }

        public void OnDrag( PointerEventData evd )
		{
            // Drags are forwarded only while held and while the current touch count is at least
            // the stored pointer id.
            if( Input.touchCount >= activePointerId && heldDown )
            {
                OnPressAtPosition( evd.position );
            }
        }
		protected void OnMoveAtPosition( Vector2 pos )
		{
			base.OnPressAtPosition( pos );
            if( !heldDown )
            {
                heldDown   = true;
                touchPhase = TouchState.Moved;
                beganFrame = Time.frameCount;

                ShowPressedLookOnHold();
            }
        }
        protected void ShowPressedLookOnHold()
        {
            baseImage.sprite = pressedSprite;
            baseImage.color = visible ? pressedColor : ( Color32 )Color.clear;
        }

        public void OnPointerUp( PointerEventData evd )
		{
			HandleRelease();
		}
		/// <summary>
		/// Pointer up, pointer exit and the base class all arrive here, so every release path
		/// stamps endedFrame and restores the normal look.
		/// </summary>
		protected override void HandleRelease()
		{
			base.HandleRelease();

			endedFrame = Time.frameCount;

			ResetToNormalLookOnClick();
		}
        protected void ResetToNormalLookOnClick()
        {
            baseImage.sprite = normalSprite;
            baseImage.color = visible ? baseImageColor : ( Color32 )Color.clear;
        }

        public void OnPointerClick( PointerEventData evd )
        {
            // Only the frame is recorded; held state and look are left to the down and up
            // handlers.
            clickFrame  = Time.frameCount;
        }

		public void OnPointerExit( PointerEventData evd )
		{
			// With swipeOut on, the press survives the finger sliding off the button and ends only
			// on pointer up.
			if( !swipeOut )
			{
				OnPointerUp( evd );
			}
		}
    }
}
