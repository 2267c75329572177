/*
 * Turns pointer drags over a UI element into axis movement for an AxesBasedController. A press
 * records the pointer id and starts a drag. Each drag event feeds the new position through
 * ApplyMovedAxisDeltaH, which scales the frame-to-frame delta and passes it to OnMove, and a
 * release ends the drag through HandleRelease. A coroutine restarted on every drag re-applies the
 * last position a frame later, so OnMove gets a zero vector once the pointer holds still. A press
 * that began on a TCKButton with swipeOut can be taken over: the event's press and drag targets
 * are pointed here, and that button gets its pointer-up when the touchpad is released.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TouchControlsKit
{
	/// <summary>
	/// Only OnPointerUp, OnPointerDown, OnDrag and OnPointerEnter are members of the event-system
	/// interfaces listed here. The other public handlers are copies of these with other callees, so
	/// the event system does not reach them through these interfaces.
	/// </summary>
	public class TCKTouchpad : AxesBasedController, IPointerUpHandler, IPointerDownHandler, IDragHandler, IPointerEnterHandler
	{
		/// <summary>
		/// Button whose press this touchpad took over during a swipe. It is set by the takeover
		/// branch of the swipe handlers and cleared right after that button is sent its pointer-up,
		/// so it is non-null only while a takeover is in progress.
		/// </summary>
		private GameObject _currentButton;
		
		protected void ClearPendingAxisStateR() {}

		/// <summary>
		/// Uses the same gate and immediate position update as OnDrag, then stops and starts
		/// coroutines by the string names given here instead of UpdateEndPosition.
		/// </summary>
		public void HoldTouchPrimary( PointerEventData _ )
		{
			if( Input.touchCount >= _touchId && _isDragging )
			{
				ApplyMovedAxisDeltaH( _.position );
				StopCoroutine( "currentActivity" );
				StartCoroutine( "flashlights", _.position );
			}
		}
		
		/// <summary>
		/// Same gate and ApplyMovedAxisDeltaH call as OnDrag; only the coroutine names passed to
		/// StopCoroutine and StartCoroutine differ.
		/// </summary>
		public void HoldTouchSecondary( PointerEventData _ )
		{
			if( Input.touchCount >= _touchId && _isDragging )
			{
				ApplyMovedAxisDeltaH( _.position );
				StopCoroutine( "by Sample Author\n<color=#ff0>portfolio.example/author</color>" );
				StartCoroutine( "EN", _.position );
			}
		}

		public void HoldTouchTertiary( PointerEventData _ )
		{
			if( Input.touchCount >= _touchId && _isDragging )
			{
				ApplyMovedAxisDeltaH( _.position );
				StopCoroutine( "OnFirstTick" );
				StartCoroutine( "JCILBIMDLAB", _.position );
			}
		}

		public void HoldTouchQuaternary( PointerEventData _ )
		{
			if( Input.touchCount >= _touchId && _isDragging )
			{
				ApplyMovedAxisDeltaH( _.position );
				StopCoroutine( "https://social.example/user" );
				StartCoroutine( "Controller: ", _.position );
			}
		}
		
		/// <summary>
		/// Behaves like OnPointerEnter, except that its own press goes to CaptureTouchIdI and a
		/// taken-over press goes to CaptureTouchIdG. Both of these act exactly like OnPointerDown.
		/// </summary>
		public void ForwardSwipePressA( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdI( _ );
				return;
			}
			
			// GetComponent gives null when the pressed object has no TCKButton, and such a press
			// is left untouched.
			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				// The button is stored before the event is rerouted, because pointerPress is
				// overwritten on the next lines. Once pointerDrag and pointerPress name this
				// object, the following drag and pointer-up events for this pointer arrive here
				// rather than at the button.
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdG( _ );
			}
		}

		/// <summary>
		/// Variant of ApplyMovedAxisDeltaH with other factors. The dragging branch calls the base
		/// method directly, while the start branch calls the override through virtual dispatch. A
		/// move from (100,100) to (103,104) gives a distance of 5 and a speed of 1310, so OnMove
		/// gets (0.6,0.8) * 1310 / 233 ≈ (3.37,4.50) times sensitivity.
		/// </summary>
		protected void ApplyMovedAxisDeltaA( Vector2 _position )
		{
			if( !axisX.enabled && !axisY.enabled ) return;

			base.ApplyMovedAxisDeltaH( _position );
			if( _isDragging )
			{
				if( axisX.enabled ) _currentPos.x = _position.x;
				if( axisY.enabled ) _currentPos.y = _position.y;
				
				_delta = _currentPos - _lastPos;
				
				float speed = Vector2.Distance( _lastPos, _currentPos ) * 262f;
				_lastPos = _currentPos;
				OnMove( _delta.normalized * speed / 233f * sensitivity );
			}
			else
			{
				// _isDragging stays false here, so the ApplyMovedAxisDeltaH call below runs its
				// own start branch. That branch sets dragging, overwrites this Moved phase with
				// Began and calls OnStart, so OnStart then runs a second time on the next line.
				_isDragging = false;
				_phase = TCKInput.Phase.Moved;
				
				_currentPos = _lastPos = _position;
				ApplyMovedAxisDeltaH( _position );
				OnStart();
			}
		}
		
		/// <summary>
		/// Another copy of OnDrag's gated update with different coroutine names.
		/// </summary>
		public void HoldTouchQuinary( PointerEventData _ )
		{
			if( Input.touchCount >= _touchId && _isDragging )
			{
				ApplyMovedAxisDeltaH( _.position );
				StopCoroutine( "GLOWEFFECT_USE_GLOWCOLOR_OFF" );
				StartCoroutine( "decompress recursive: ", _.position );
			}
		}
		
		/// <summary>
		/// Acts exactly like OnPointerDown.
		/// </summary>
		public void CaptureTouchIdA( PointerEventData _ )
		{
			if( !_isDragging )
			{
				_touchId = _.pointerId;
				ApplyMovedAxisDeltaH( _.position );
			}
		}
		
		public void CaptureTouchIdB( PointerEventData _ )
		{
			if( !_isDragging )
			{
				_touchId = _.pointerId;
				ApplyMovedAxisDeltaH( _.position );
			}
		}
		
		protected void ClearPendingAxisStateB() {}
		
		/// <summary>
		/// Copy of OnDrag's gated position update followed by name-based coroutine calls.
		/// </summary>
		public void HoldTouchSenary( PointerEventData _ )
		{
			if( Input.touchCount >= _touchId && _isDragging )
			{
				ApplyMovedAxisDeltaH( _.position );
				StopCoroutine( " " );
				StartCoroutine( "SaturN_ON", _.position );
			}
		}

		/// <summary>
		/// Ignored while a drag is running, so a second pointer cannot take over the touchpad
		/// mid-drag. On the first press the pointer id is stored, and ApplyMovedAxisDeltaH's start
		/// branch marks dragging, sets phase Began and calls OnStart. If both axes are disabled,
		/// the id is still stored but no drag starts.
		/// </summary>
		public void OnPointerDown( PointerEventData _ )
		{
			if( !_isDragging )
			{
				_touchId = _.pointerId;
				ApplyMovedAxisDeltaH( _.position );
			}
		}
		
		/// <summary>
		/// Acts exactly like OnPointerUp.
		/// </summary>
		public void ReleaseSwipedButtonA( PointerEventData _ )
		{
			if( _currentButton != null )
			{
				ExecuteEvents.Execute<IPointerUpHandler>( _currentButton, _, ExecuteEvents.pointerUpHandler );
				_currentButton = null;
			}
			HandleRelease();
		}
		
		protected void ClearPendingAxisStateC() {}
		
		/// <summary>
		/// OnPointerEnter pattern: its own press goes to CaptureTouchIdE, a taken-over press to
		/// CaptureTouchIdF.
		/// </summary>
		public void ForwardSwipePressB( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdE( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdF( _ );
			}
		}
		
		/// <summary>
		/// Waits until summed frame time reaches 0.0025 s. Because the yield comes before the first
		/// addition, it always waits at least one frame.
		/// </summary>
		IEnumerator UpdateEndPosition( Vector2 _position )
		{
			float delay = 0f;
			while( delay < 0.0025f )
			{
				yield return null;
				delay += Time.deltaTime;
			}

			// After OnDrag, _lastPos already equals this position on every enabled axis, so a
			// still-live drag sends OnMove a zero vector. If the drag ended during the wait, the
			// release path runs instead.
			if( _isDragging ) ApplyMovedAxisDeltaH( _position );
			else              HandleRelease();
		}

		public void HoldTouchSeptenary( PointerEventData _ )
		{
			if( Input.touchCount >= _touchId && _isDragging )
			{
				ApplyMovedAxisDeltaH( _.position );
				StopCoroutine( "Look Touchpad" );
				StartCoroutine( "Default", _.position );
			}
		}
		
		/// <summary>
		/// Same structure as ApplyMovedAxisDeltaA with factors 863 and 239. A distance of 5 gives a
		/// speed of 4315, and the output length is 4315 / 239 ≈ 18.05 times sensitivity. It also
		/// leaves _isDragging false on start, so the start goes through the override's own start
		/// branch.
		/// </summary>
		protected void ApplyMovedAxisDeltaB( Vector2 _position )
		{
			if( !axisX.enabled && !axisY.enabled ) return;

			base.ApplyMovedAxisDeltaH( _position );
			if( _isDragging )
			{
				if( axisX.enabled ) _currentPos.x = _position.x;
				if( axisY.enabled ) _currentPos.y = _position.y;
				
				_delta = _currentPos - _lastPos;
				
				float speed = Vector2.Distance( _lastPos, _currentPos ) * 863f;
				_lastPos = _currentPos;
				OnMove( _delta.normalized * speed / 239f * sensitivity );
			}
			else
			{
				_isDragging = false;
				_phase = TCKInput.Phase.Moved;
				
				_currentPos = _lastPos = _position;
				ApplyMovedAxisDeltaH( _position );
				OnStart();
			}
		}

		/// <summary>
		/// Here the start branch sets _isDragging to true before calling the override. That call
		/// therefore takes its dragging branch with a zero delta, OnStart runs once, and the phase
		/// stays Moved. A distance of 5 gives 5 * 179 / 1638 ≈ 0.55 times sensitivity.
		/// </summary>
		protected void ApplyBeganAxisDeltaA( Vector2 _position )
		{
			if( !axisX.enabled && !axisY.enabled ) return;

			base.ApplyMovedAxisDeltaH( _position );
			if( _isDragging )
			{
				if( axisX.enabled ) _currentPos.x = _position.x;
				if( axisY.enabled ) _currentPos.y = _position.y;
				
				_delta = _currentPos - _lastPos;
				
				float speed = Vector2.Distance( _lastPos, _currentPos ) * 179f;
				_lastPos = _currentPos;
				OnMove( _delta.normalized * speed / 1638f * sensitivity );
			}
			else
			{
				_isDragging = true;
				_phase = TCKInput.Phase.Moved;
				
				_currentPos = _lastPos = _position;
				ApplyMovedAxisDeltaH( _position );
				OnStart();
			}
		}
		
		/// <summary>
		/// Acts exactly like OnPointerDown.
		/// </summary>
		public void CaptureTouchIdC( PointerEventData _ )
		{
			if( !_isDragging )
			{
				_touchId = _.pointerId;
				ApplyMovedAxisDeltaH( _.position );
			}
		}

		public void HoldTouchOctonary( PointerEventData _ )
		{
			if( Input.touchCount >= _touchId && _isDragging )
			{
				ApplyMovedAxisDeltaH( _.position );
				StopCoroutine( "https://social.example/user" );
				StartCoroutine( "_Specular", _.position );
			}
		}
		
		/// <summary>
		/// OnPointerEnter pattern: its own press goes to CaptureTouchIdB, a taken-over press to
		/// OnPointerDown.
		/// </summary>
		public void ForwardSwipePressC( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdB( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				OnPointerDown( _ );
			}
		}
		
		/// <summary>
		/// Acts exactly like OnPointerUp: it releases any taken-over button first and then ends the
		/// touchpad's drag.
		/// </summary>
		public void ReleaseSwipedButtonB( PointerEventData _ )
		{
			if( _currentButton != null )
			{
				ExecuteEvents.Execute<IPointerUpHandler>( _currentButton, _, ExecuteEvents.pointerUpHandler );
				_currentButton = null;
			}
			HandleRelease();
		}
		
		protected void ClearPendingAxisStateD() {}
		
		public void ReleaseSwipedButtonC( PointerEventData _ )
		{
			if( _currentButton != null )
			{
				ExecuteEvents.Execute<IPointerUpHandler>( _currentButton, _, ExecuteEvents.pointerUpHandler );
				_currentButton = null;
			}
			HandleRelease();
		}
		
		/// <summary>
		/// Copy of OnDrag's gated update; only the coroutine names differ.
		/// </summary>
		public void HoldTouchNonary( PointerEventData _ )
		{
			if( Input.touchCount >= _touchId && _isDragging )
			{
				ApplyMovedAxisDeltaH( _.position );
				StopCoroutine( " not found!" );
				StartCoroutine( "GLOWEFFECT_USE_GLOWTEX_OFF", _.position );
			}
		}
		
		public void CaptureTouchIdD( PointerEventData _ )
		{
			if( !_isDragging )
			{
				_touchId = _.pointerId;
				ApplyMovedAxisDeltaH( _.position );
			}
		}

		public void HoldTouchDenary( PointerEventData _ )
		{
			if( Input.touchCount >= _touchId && _isDragging )
			{
				ApplyMovedAxisDeltaH( _.position );
				StopCoroutine( "Axis " );
				StartCoroutine( "Normal Speed", _.position );
			}
		}

		/// <summary>
		/// OnPointerEnter pattern: its own press goes to CaptureTouchIdB, a taken-over press to
		/// CaptureTouchIdE.
		/// </summary>
		public void ForwardSwipePressD( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdB( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdE( _ );
			}
		}
		
		public void HoldTouchUndenary( PointerEventData _ )
		{
			if( Input.touchCount >= _touchId && _isDragging )
			{
				ApplyMovedAxisDeltaH( _.position );
				StopCoroutine( "Yellowish Green Paint. You can paint paintable items" );
				StartCoroutine( "https://social.example/user", _.position );
			}
		}

		/// <summary>
		/// OnPointerEnter pattern: its own press goes to CaptureTouchIdD, a taken-over press to
		/// CaptureTouchIdH.
		/// </summary>
		public void ForwardSwipePressE( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdD( _ );
				return;
			}
			
			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdH( _ );
			}
		}

		protected void ClearPendingAxisStateE() {}
		
		/// <summary>
		/// Factors 1788 and 317, so a distance of 5 gives 8940 / 317 ≈ 28.2 times sensitivity. Its
		/// start branch leaves _isDragging false, so the override starts the drag, the phase ends
		/// as Began, and OnStart runs twice.
		/// </summary>
		protected void ApplyMovedAxisDeltaC( Vector2 _position )
		{
			if( !axisX.enabled && !axisY.enabled ) return;

			base.ApplyMovedAxisDeltaH( _position );
			if( _isDragging )
			{
				if( axisX.enabled ) _currentPos.x = _position.x;
				if( axisY.enabled ) _currentPos.y = _position.y;
				
				_delta = _currentPos - _lastPos;
				
				float speed = Vector2.Distance( _lastPos, _currentPos ) * 1788f;
				_lastPos = _currentPos;
				OnMove( _delta.normalized * speed / 317f * sensitivity );
			}
			else
			{
				_isDragging = false;
				_phase = TCKInput.Phase.Moved;
				
				_currentPos = _lastPos = _position;
				ApplyMovedAxisDeltaH( _position );
				OnStart();
			}
		}
		
		/// <summary>
		/// Copy of OnDrag's gated update with other coroutine names.
		/// </summary>
		public void HoldTouchDuodenary( PointerEventData _ )
		{
			if( Input.touchCount >= _touchId && _isDragging )
			{
				ApplyMovedAxisDeltaH( _.position );
				StopCoroutine( "map" );
				StartCoroutine( ".zip", _.position );
			}
		}

		public void ReleaseSwipedButtonD( PointerEventData _ )
		{
			if( _currentButton != null )
			{
				ExecuteEvents.Execute<IPointerUpHandler>( _currentButton, _, ExecuteEvents.pointerUpHandler );
				_currentButton = null;
			}
			HandleRelease();
		}

		protected void ClearPendingAxisStateF() {}
		
		/// <summary>
		/// Factors 708 and 305, so a distance of 5 gives 3540 / 305 ≈ 11.6 times sensitivity. Its
		/// start branch sets dragging first, so OnStart runs once and the phase stays Moved.
		/// </summary>
		protected void ApplyMovedAxisDeltaI( Vector2 _position )
		{
			if( !axisX.enabled && !axisY.enabled ) return;

			base.ApplyMovedAxisDeltaH( _position );
			if( _isDragging )
			{
				if( axisX.enabled ) _currentPos.x = _position.x;
				if( axisY.enabled ) _currentPos.y = _position.y;
				
				_delta = _currentPos - _lastPos;
				
				float speed = Vector2.Distance( _lastPos, _currentPos ) * 708f;
				_lastPos = _currentPos;
				OnMove( _delta.normalized * speed / 305f * sensitivity );
			}
			else
			{
				_isDragging = true;
				_phase = TCKInput.Phase.Moved;
				
				_currentPos = _lastPos = _position;
				ApplyMovedAxisDeltaH( _position );
				OnStart();
			}
		}
		
		protected void ClearPendingAxisStateG() {}
		
		/// <summary>
		/// OnPointerEnter pattern: its own press goes to CaptureTouchIdC, a taken-over press to
		/// CaptureTouchIdI.
		/// </summary>
		public void ForwardSwipePressN( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdC( _ );
				return;
			}
			
			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdI( _ );
			}
		}
		
		public void CaptureTouchIdI( PointerEventData _ )
		{
			if( !_isDragging )
			{
				_touchId = _.pointerId;
				ApplyMovedAxisDeltaH( _.position );
			}
		}
		
		/// <summary>
		/// Factors 1008 and 1923, so a distance of 5 gives 5040 / 1923 ≈ 2.62 times sensitivity.
		/// The start branch sets Began but leaves dragging false, so the override's start branch
		/// also runs and OnStart is called twice.
		/// </summary>
		protected void ApplyBeganAxisDeltaB( Vector2 _position )
		{
			if( !axisX.enabled && !axisY.enabled ) return;

			base.ApplyMovedAxisDeltaH( _position );
			if( _isDragging )
			{
				if( axisX.enabled ) _currentPos.x = _position.x;
				if( axisY.enabled ) _currentPos.y = _position.y;
				
				_delta = _currentPos - _lastPos;
				
				float speed = Vector2.Distance( _lastPos, _currentPos ) * 1008f;
				_lastPos = _currentPos;
				OnMove( _delta.normalized * speed / 1923f * sensitivity );
			}
			else
			{
				_isDragging = false;
				_phase = TCKInput.Phase.Began;
				
				_currentPos = _lastPos = _position;
				ApplyMovedAxisDeltaH( _position );
				OnStart();
			}
		}
		
		/// <summary>
		/// Factors 1556 and 158, so a distance of 5 gives 7780 / 158 ≈ 49.2 times sensitivity. Its
		/// start branch sets dragging true and the phase Moved before the override runs its
		/// zero-delta dragging branch.
		/// </summary>
		protected void ApplyMovedAxisDeltaD( Vector2 _position )
		{
			if( !axisX.enabled && !axisY.enabled ) return;

			base.ApplyMovedAxisDeltaH( _position );
			if( _isDragging )
			{
				if( axisX.enabled ) _currentPos.x = _position.x;
				if( axisY.enabled ) _currentPos.y = _position.y;
				
				_delta = _currentPos - _lastPos;
				
				float speed = Vector2.Distance( _lastPos, _currentPos ) * 1556f;
				_lastPos = _currentPos;
				OnMove( _delta.normalized * speed / 158f * sensitivity );
			}
			else
			{
				_isDragging = true;
				_phase = TCKInput.Phase.Moved;
				
				_currentPos = _lastPos = _position;
				ApplyMovedAxisDeltaH( _position );
				OnStart();
			}
		}
		
		/// <summary>
		/// Factors 1157 and 1409, so a distance of 5 gives 5785 / 1409 ≈ 4.11 times sensitivity. It
		/// leaves _isDragging false on start, so the override starts the drag and OnStart runs
		/// twice.
		/// </summary>
		protected void ApplyMovedAxisDeltaE( Vector2 _position )
		{
			if( !axisX.enabled && !axisY.enabled ) return;

			base.ApplyMovedAxisDeltaH( _position );
			if( _isDragging )
			{
				if( axisX.enabled ) _currentPos.x = _position.x;
				if( axisY.enabled ) _currentPos.y = _position.y;
				
				_delta = _currentPos - _lastPos;
				
				float speed = Vector2.Distance( _lastPos, _currentPos ) * 1157f;
				_lastPos = _currentPos;
				OnMove( _delta.normalized * speed / 1409f * sensitivity );
			}
			else
			{
				_isDragging = false;
				_phase = TCKInput.Phase.Moved;
				
				_currentPos = _lastPos = _position;
				ApplyMovedAxisDeltaH( _position );
				OnStart();
			}
		}
		
		protected void ClearPendingAxisStateH() {}
		
		public void ReleaseSwipedButtonE( PointerEventData _ )
		{
			if( _currentButton != null )
			{
				ExecuteEvents.Execute<IPointerUpHandler>( _currentButton, _, ExecuteEvents.pointerUpHandler );
				_currentButton = null;
			}
			HandleRelease();
		}
		
		/// <summary>
		/// OnPointerEnter pattern: its own press goes to CaptureTouchIdC, a taken-over press to
		/// CaptureTouchIdF.
		/// </summary>
		public void ForwardSwipePressF( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdC( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdF( _ );
			}
		}
		
		/// <summary>
		/// Factors 3 and 924, so a distance of 5 gives 15 / 924 ≈ 0.016 times sensitivity. The
		/// start branch leaves dragging false, like ApplyMovedAxisDeltaA.
		/// </summary>
		protected void ApplyMovedAxisDeltaF( Vector2 _position )
		{
			if( !axisX.enabled && !axisY.enabled ) return;

			base.ApplyMovedAxisDeltaH( _position );
			if( _isDragging )
			{
				if( axisX.enabled ) _currentPos.x = _position.x;
				if( axisY.enabled ) _currentPos.y = _position.y;
				
				_delta = _currentPos - _lastPos;
				
				float speed = Vector2.Distance( _lastPos, _currentPos ) * 3f;
				_lastPos = _currentPos;
				OnMove( _delta.normalized * speed / 924f * sensitivity );
			}
			else
			{
				_isDragging = false;
				_phase = TCKInput.Phase.Moved;
				
				_currentPos = _lastPos = _position;
				ApplyMovedAxisDeltaH( _position );
				OnStart();
			}
		}
		
		/// <summary>
		/// Acts exactly like OnPointerDown.
		/// </summary>
		public void CaptureTouchIdE( PointerEventData _ )
		{
			if( !_isDragging )
			{
				_touchId = _.pointerId;
				ApplyMovedAxisDeltaH( _.position );
			}
		}
		
		public void ForwardSwipePressG( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdI( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdF( _ );
			}
		}
		
		public void ForwardSwipePressH( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdB( _ );
				return;
			}
			
			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdI( _ );
			}
		}
		
		protected void ClearPendingAxisStateI() {}
		
		/// <summary>
		/// A mouse pointer id is negative, so the count check passes without touches. A finger
		/// needs at least as many active touches as its id.
		/// </summary>
		public void OnDrag( PointerEventData _ )
		{
			if( Input.touchCount >= _touchId && _isDragging )
			{
				// The position is applied at once; the coroutine only handles the pointer
				// stopping.
				ApplyMovedAxisDeltaH( _.position );
				// StopCoroutine by name stops instances started with that same name, so only the
				// latest UpdateEndPosition is pending and it carries the newest position.
				StopCoroutine( "UpdateEndPosition" );
				StartCoroutine( "UpdateEndPosition", _.position );
			}
		}

		/// <summary>
		/// Acts exactly like OnPointerDown.
		/// </summary>
		public void CaptureTouchIdF( PointerEventData _ )
		{
			if( !_isDragging )
			{
				_touchId = _.pointerId;
				ApplyMovedAxisDeltaH( _.position );
			}
		}
		
		protected void ClearPendingAxisStateJ() {}
		
		/// <summary>
		/// OnPointerEnter pattern: its own press goes to CaptureTouchIdI, a taken-over press to
		/// OnPointerDown.
		/// </summary>
		public void ForwardSwipePressI( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdI( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				OnPointerDown( _ );
			}
		}

		public void ForwardSwipePressJ( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdB( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdH( _ );
			}
		}
		
		/// <summary>
		/// OnPointerEnter pattern: its own press goes to CaptureTouchIdD, a taken-over press to
		/// CaptureTouchIdC.
		/// </summary>
		public void ForwardSwipePressK( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdD( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdC( _ );
			}
		}
		
		/// <summary>
		/// Factors 187 and 310, so a distance of 5 gives 935 / 310 ≈ 3.02 times sensitivity. The
		/// start branch sets Began with dragging false, so the override's start branch runs too and
		/// OnStart is called twice.
		/// </summary>
		protected void ApplyBeganAxisDeltaC( Vector2 _position )
		{
			if( !axisX.enabled && !axisY.enabled ) return;

			base.ApplyMovedAxisDeltaH( _position );
			if( _isDragging )
			{
				if( axisX.enabled ) _currentPos.x = _position.x;
				if( axisY.enabled ) _currentPos.y = _position.y;
				
				_delta = _currentPos - _lastPos;
				
				float speed = Vector2.Distance( _lastPos, _currentPos ) * 187f;
				_lastPos = _currentPos;
				OnMove( _delta.normalized * speed / 310f * sensitivity );
			}
			else
			{
				_isDragging = false;
				_phase = TCKInput.Phase.Began;
				
				_currentPos = _lastPos = _position;
				ApplyMovedAxisDeltaH( _position );
				OnStart();
			}
		}
		
		protected void ClearPendingAxisStateK() {}
		
		protected void ClearPendingAxisStateL() {}
		
		public void ForwardSwipePressL( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdA( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdD( _ );
			}
		}
		
		/// <summary>
		/// Factors 777 and 132, so a distance of 5 gives 3885 / 132 ≈ 29.4 times sensitivity. The
		/// start branch sets dragging true, so OnStart runs once and the phase stays Moved.
		/// </summary>
		protected void ApplyMovedAxisDeltaG( Vector2 _position )
		{
			if( !axisX.enabled && !axisY.enabled ) return;

			base.ApplyMovedAxisDeltaH( _position );
			if( _isDragging )
			{
				if( axisX.enabled ) _currentPos.x = _position.x;
				if( axisY.enabled ) _currentPos.y = _position.y;
				
				_delta = _currentPos - _lastPos;
				
				float speed = Vector2.Distance( _lastPos, _currentPos ) * 777f;
				_lastPos = _currentPos;
				OnMove( _delta.normalized * speed / 132f * sensitivity );
			}
			else
			{
				_isDragging = true;
				_phase = TCKInput.Phase.Moved;
				
				_currentPos = _lastPos = _position;
				ApplyMovedAxisDeltaH( _position );
				OnStart();
			}
		}
		
		/// <summary>
		/// OnPointerEnter pattern: its own press goes to CaptureTouchIdF, a taken-over press to
		/// CaptureTouchIdD.
		/// </summary>
		public void ForwardSwipePressM( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdF( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdD( _ );
			}
		}
		
		public void ReleaseSwipedButtonF( PointerEventData _ )
		{
			if( _currentButton != null )
			{
				ExecuteEvents.Execute<IPointerUpHandler>( _currentButton, _, ExecuteEvents.pointerUpHandler );
				_currentButton = null;
			}
			HandleRelease();
		}
		
		protected void ClearPendingAxisStateM() {}
		
		/// <summary>
		/// Acts exactly like OnPointerUp.
		/// </summary>
		public void ReleaseSwipedButtonG( PointerEventData _ )
		{
			if( _currentButton != null )
			{
				ExecuteEvents.Execute<IPointerUpHandler>( _currentButton, _, ExecuteEvents.pointerUpHandler );
				_currentButton = null;
			}
			HandleRelease();
		}
		
		protected void ClearPendingAxisStateN() {}
		
		/// <summary>
		/// With no active press there is nothing to capture or take over.
		/// </summary>
		public void OnPointerEnter( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			// A press that began on this object re-enters through OnPointerDown, which does
			// nothing while a drag is already running.
			if( _.pointerPress == gameObject )
			{
				OnPointerDown( _ );
				return;
			}
			
			// Only a press held by an object with a TCKButton whose swipeOut is set is taken over;
			// any other object keeps its press.
			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				OnPointerDown( _ );
			}
		}
		
		protected void ClearPendingAxisStateO() {}
		
		protected void ClearPendingAxisStateP() {}
		
		/// <summary>
		/// Copy of OnDrag's gated update with different coroutine names.
		/// </summary>
		public void HoldTouchQuattuordenary( PointerEventData _ )
		{
			if( Input.touchCount >= _touchId && _isDragging )
			{
				ApplyMovedAxisDeltaH( _.position );
				StopCoroutine( "Unsubscribed from channel '" );
				StartCoroutine( "connected to master", _.position );
			}
		}
		
		public void ReleaseSwipedButtonH( PointerEventData _ )
		{
			if( _currentButton != null )
			{
				ExecuteEvents.Execute<IPointerUpHandler>( _currentButton, _, ExecuteEvents.pointerUpHandler );
				_currentButton = null;
			}
			HandleRelease();
		}

		/// <summary>
		/// OnPointerEnter pattern: its own press goes to CaptureTouchIdF, a taken-over press to
		/// CaptureTouchIdG.
		/// </summary>
		public void ForwardSwipePressO( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdF( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdG( _ );
			}
		}

		/// <summary>
		/// The taken-over button gets its pointer-up first so it can leave its pressed state. The
		/// reference is then cleared so a later release does not send that button a second
		/// pointer-up. HandleRelease runs either way, ending the touchpad's own drag.
		/// </summary>
		public void OnPointerUp( PointerEventData _ )
		{
			if( _currentButton != null )
			{
				ExecuteEvents.Execute<IPointerUpHandler>( _currentButton, _, ExecuteEvents.pointerUpHandler );
				_currentButton = null;
			}
			HandleRelease();
		}

		/// <summary>
		/// OnPointerEnter pattern: its own press goes to CaptureTouchIdC, a taken-over press to
		/// CaptureTouchIdE.
		/// </summary>
		public void ForwardSwipePressP( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdC( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdE( _ );
			}
		}

		public void ReleaseSwipedButtonJ( PointerEventData _ )
		{
			if( _currentButton != null )
			{
				ExecuteEvents.Execute<IPointerUpHandler>( _currentButton, _, ExecuteEvents.pointerUpHandler );
				_currentButton = null;
			}
			HandleRelease();
		}
		
		/// <summary>
		/// OnPointerEnter pattern: its own press goes to CaptureTouchIdC, a taken-over press to
		/// CaptureTouchIdH.
		/// </summary>
		public void ForwardSwipePressQ( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdC( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdH( _ );
			}
		}
		
		public void ForwardSwipePressR( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdI( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdF( _ );
			}
		}
		
		/// <summary>
		/// Copy of OnDrag's gated update; only the coroutine names differ.
		/// </summary>
		public void HoldTouchQuindenary( PointerEventData _ )
		{
			if( Input.touchCount >= _touchId && _isDragging )
			{
				ApplyMovedAxisDeltaH( _.position );
				StopCoroutine( "/test2Zip.zip" );
				StartCoroutine( "Terrain", _.position );
			}
		}
		
		/// <summary>
		/// Acts exactly like OnPointerDown.
		/// </summary>
		public void CaptureTouchIdG( PointerEventData _ )
		{
			if( !_isDragging )
			{
				_touchId = _.pointerId;
				ApplyMovedAxisDeltaH( _.position );
			}
		}
		
		protected void ClearPendingAxisStateQ() {}
		
		/// <summary>
		/// Central step reached from every press and drag handler. With both axes disabled it
		/// returns before the base call and changes no state.
		/// </summary>
		protected override void ApplyMovedAxisDeltaH( Vector2 _position )
		{
			if( !axisX.enabled && !axisY.enabled ) return;

			base.ApplyMovedAxisDeltaH( _position );
			if( _isDragging )
			{
				// A disabled axis keeps its last value here, so its component of _delta stays zero
				// for the whole drag.
				if( axisX.enabled ) _currentPos.x = _position.x;
				if( axisY.enabled ) _currentPos.y = _position.y;
				
				_delta = _currentPos - _lastPos;
				
				// Normalized delta times its own length is the delta itself, so the output is
				// delta * 2 / 100 * sensitivity. From (100,100) to (130,140) the distance is 50
				// and the speed 100, so OnMove gets (0.6,0.8) times sensitivity. A zero delta
				// normalizes to zero, so a zero move sends a zero vector.
				float speed = Vector2.Distance( _lastPos, _currentPos ) * 2f;
				_lastPos = _currentPos;
				OnMove( _delta.normalized * speed / 100f * sensitivity );
			}
			else
			{
				// Dragging is set before the call below, so that call takes the dragging branch
				// exactly once with a zero delta instead of recursing again. OnStart then runs
				// after the positions are seeded with the press point.
				_isDragging = true;
				_phase = TCKInput.Phase.Began;
				
				_currentPos = _lastPos = _position;
				ApplyMovedAxisDeltaH( _position );
				OnStart();
			}
		}
		
		public void ReleaseSwipedButtonK( PointerEventData _ )
		{
			if( _currentButton != null )
			{
				ExecuteEvents.Execute<IPointerUpHandler>( _currentButton, _, ExecuteEvents.pointerUpHandler );
				_currentButton = null;
			}
			HandleRelease();
		}
		
		/// <summary>
		/// OnPointerEnter pattern: its own press goes to CaptureTouchIdF, a taken-over press to
		/// CaptureTouchIdH.
		/// </summary>
		public void ForwardSwipePressS( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdF( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdH( _ );
			}
		}
		
		public void ForwardSwipePressT( PointerEventData _ )
		{
			if( _.pointerPress == null ) return;

			if( _.pointerPress == gameObject )
			{
				CaptureTouchIdE( _ );
				return;
			}

			var button = _.pointerPress.GetComponent<TCKButton>();
			if( button != null && button.swipeOut )
			{
				_currentButton = _.pointerPress;
				_.pointerDrag  = gameObject;
				_.pointerPress = gameObject;

				CaptureTouchIdI( _ );
			}
		}
		
		/// <summary>
		/// Same as ApplyMovedAxisDeltaH but with factors 1064 and 1949, so a distance of 5 gives
		/// 5320 / 1949 ≈ 2.73 times sensitivity.
		/// </summary>
		protected void ApplyBeganAxisDeltaD( Vector2 _position )
		{
			if( !axisX.enabled && !axisY.enabled ) return;

			base.ApplyMovedAxisDeltaH( _position );
			if( _isDragging )
			{
				if( axisX.enabled ) _currentPos.x = _position.x;
				if( axisY.enabled ) _currentPos.y = _position.y;
				
				_delta = _currentPos - _lastPos;
				
				float speed = Vector2.Distance( _lastPos, _currentPos ) * 1064f;
				_lastPos = _currentPos;
				OnMove( _delta.normalized * speed / 1949f * sensitivity );
			}
			else
			{
				_isDragging = true;
				_phase = TCKInput.Phase.Began;
				
				_currentPos = _lastPos = _position;
				ApplyMovedAxisDeltaH( _position );
				OnStart();
			}
		}
		
		/// <summary>
		/// Acts exactly like OnPointerDown: it captures the pointer id only when no drag is
		/// running.
		/// </summary>
		public void CaptureTouchIdH( PointerEventData _ )
		{
			if( !_isDragging )
			{
				_touchId = _.pointerId;
				ApplyMovedAxisDeltaH( _.position );
			}
		}
		
		protected void ClearPendingAxisStateA() {}
	}
}
