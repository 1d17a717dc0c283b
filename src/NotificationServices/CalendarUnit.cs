namespace peldador.NotificationServices {
	/// <summary>
	///	Specifies a unit of a calendar. Used to specify a repeat interval or query a portion of a NSDate.
	/// </summary>
	public enum CalendarUnit {
		/// <summary>
		/// The values are single bits starting at 1 &lt;&lt; 1, which is 2, and ending with Quarter
		/// at 1 &lt;&lt; 11, which is 2048. The enum has no [Flags] attribute, so ToString prints a
		/// combined value as a number.
		/// </summary>
		Era					= 1 << 1,
		Year				= 1 << 2,
		Month				= 1 << 3,
		Day					= 1 << 4,
		Hour				= 1 << 5,
		Minute				= 1 << 6,
		Second				= 1 << 7,
		Week				= 1 << 8,
		Weekday				= 1 << 9,
		WeekdayOrdinal	 	= 1 << 10,
		Quarter				= 1 << 11
	};
}
