namespace GameGUI.Tooltips {
	/// <summary>
	/// Помощь 
	/// Развития
	/// Yes 
	/// Yes_Disabled 
	/// No
	/// Ускорить 
	/// Collect   
	/// ReinforceOne 
	/// Cancel
	/// Изучение
	/// Remove
	/// </summary>
	public enum TOOL_TYPE { Info, Upgrade, Yes, Yes_Disabled, No, Speedup, Collect, ReinforceOne, Cancel, Research, Remove };
}
