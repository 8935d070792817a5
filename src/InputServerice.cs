/*
 * Tracks one finger's touch positions in world space for the slash logic, using EasyTouch events.
 * OnTouchStart records the finger, each OnTouchDown shifts the current position into LastPos and
 * reads a new one, and an OnTouchUp from that finger resets everything through Clear. The handlers
 * are hooked only while the service is enabled, which OnStateInfo turns on at Battle_Running and
 * off at pause or pre-end.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public partial class InputServerice : AbsService, IInputService
{
	private Vector2 _lastTouchPosition;	//上次操作点坐标， 在这个坐标和一下个坐标之间进行提交 
	private Vector2 _curTouchPosition;  //这个坐标和上次操作点之前进行提交
	private TouchState _curTouchState;
	private int _fingerIndex = -1;
	public Vector2 CurPos {
		get { return _curTouchPosition; }
	}

	public Vector2 LastPos {
		get { return _lastTouchPosition; }
	}

	public TouchState CurTouchState {
		get { return _curTouchState; }
	}

	//构造之后是关闭状态，BattleState.Battle_Running触发打开
	private bool isEnable;

	/// <summary>
	/// Starts disabled, with both positions cleared.
	/// </summary>
	public InputServerice()
	{
		isEnable = false;
		Clear();
	}

	private void Update()
	{
	}

	//手指按下：记下手指，坐标经战斗摄像机转为世界坐标
	private void OnTouchStart(Gesture gesture)
	{
		_fingerIndex = gesture.fingerIndex;
		// ScreenToWorldPoint gives a Vector3, and its z is dropped on conversion to Vector2.
		_curTouchPosition = Camera.main.ScreenToWorldPoint(gesture.position);
		// LastPos equals CurPos on the first frame, so no segment exists yet.
		_lastTouchPosition = _curTouchPosition;
		_curTouchState = TouchState.TouchDown;
	}

	//按住期间每帧：上一帧的坐标存入LastPos
	private void OnTouchDown(Gesture gesture)
	{
		// Events from any other finger are ignored.
		if (_fingerIndex == gesture.fingerIndex)
		{
			_lastTouchPosition = _curTouchPosition;
			_curTouchPosition = Camera.main.ScreenToWorldPoint(gesture.position);
			_curTouchState = TouchState.TouchDown;
		}
	}

	private void OnTouchUp(Gesture gesture)
    {
        if (_fingerIndex == gesture.fingerIndex)
        {
			Clear();
        }
	}

	private void Clear()
	{
		// Both positions get the same value, so their difference is zero and no slash segment is
		// formed.
		_lastTouchPosition = new Vector2(10000, 10000);
		_curTouchPosition = new Vector2(10000, 10000);
		_curTouchState = TouchState.TouchUp;
		_fingerIndex = -1;
	}

	private void enable() {
		// The flag keeps the handlers from being added twice.
		if (isEnable) {
			return;
		}
		Clear();

		EasyTouch.On_TouchStart += OnTouchStart;
		EasyTouch.On_TouchDown += OnTouchDown;
		EasyTouch.On_TouchUp += OnTouchUp;
		isEnable = true;
	}

	private void disenable() {
		if (!isEnable) {
			return;
		}

		EasyTouch.On_TouchStart -= OnTouchStart;
		EasyTouch.On_TouchDown -= OnTouchDown;
		EasyTouch.On_TouchUp -= OnTouchUp;
		isEnable = false;
		Clear();
	}

	/// <summary>
	/// States other than the four listed leave the service as it is.
	/// </summary>
	public override void OnStateInfo(BattleState State) {
		base.OnStateInfo(State);

		switch (State) {
			case BattleState.Battle_Init:
				isEnable = false;
				break;
			case BattleState.Battle_Running:
				enable();
				break;
			case BattleState.Battle_Pause:
				disenable();
				break;
			case BattleState.Battle_PreEnd:
				disenable();
				break;
		}
		
	}

	public override void Destroy() {
		disenable();
	}

}
