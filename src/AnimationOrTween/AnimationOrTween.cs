namespace AnimationOrTween
{
	public enum Trigger
	{
		// When you click on the attached collider (PC only)
		OnClick,
		// When the mouse hovers over the attached collider (PC only)
		OnHover,
		// When you press on the attached collider (PC only)
		OnPress,
		// When the mouse/finger hovers value changes to 'true' (PC + Mobile)
		OnHoverTrue,
		// When the mouse/finger hovers value changes to 'false' (PC + Mobile)
		OnHoverFalse,
		// 'isPressed' value changes to 'true' (PC + Mobile)
		OnPressTrue,
		// 'isPressed' value changes to 'false' (PC + Mobile)
		OnPressFalse,
		// 'isActive' value changes
		OnActivate,
		// 'isActive' value changes to 'true'
		OnActivateTrue,
		// 'isActive' value changes to 'false'
		OnActivateFalse,
		// double clicking PC only
		OnDoubleClick,
        // When you click on the attached collider (PC), or press down on it (mobile)
        OnSelect,
        // When that "selection" state changes to 'true' (PC + Mobile)
        OnSelectTrue,
        // When that "selection" state changes to 'false' (PC + Mobile)
        OnSelectFalse
    }

    /// <summary>
    /// Negative, zero and positive values let the direction act as a sign.
    /// </summary>
    public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Controls what happens when the target is disabled at play time.
	/// </summary>
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// Condition to check for when the animation finishes (disable, destroy, or do nothing).
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values match Direction, so finishing in that direction triggers disabling.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
