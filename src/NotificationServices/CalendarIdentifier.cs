namespace peldador.NotificationServices {
	/// <summary>
	/// Used to specify a calendar.
	/// </summary>
	public enum CalendarIdentifier {
		/// <summary>
		/// GregorianCalendar is 0, which makes it the default.
		/// </summary>
		GregorianCalendar,
		BuddhistCalendar,
		ChineseCalendar,
		HebrewCalendar,
		IslamicCalendar,
		IslamicCivilCalendar,
		JapaneseCalendar,
		RepublicOfChinaCalendar,
		PersianCalendar,
		IndianCalendar,
		ISO8601Calendar
	}
}
