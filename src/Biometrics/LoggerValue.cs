namespace Biometrics
{
	/// <summary>
	/// Class for a logger value - and timestamp if needed.
	/// </summary>
	class LoggerValue {
		/// <summary>
		/// The timestamp of when the value was stored. Is equal to "----" when not needed.
		/// </summary>
		public string timestamp;

		/// <summary>
		/// The value stored.
		/// </summary>
		public object value;

		/// <summary>
		/// Initiates a new value of the logger.
		/// </summary>
		/// <param name="valueToStore">The value to store.</param>
		private LoggerValue(object valueToStore) {
			// Both constructors are private, so only code inside LoggerValue can create instances.
			timestamp = "----";
			value = valueToStore;
		}

		/// <summary>
		/// Initiates a new value of the logger. V2
		/// </summary>
		/// <param name="timestamp">The timestamp of when the value was stored.</param>
		/// <param name="valueToStore">The value to store.</param>
		private LoggerValue(string timestamp, object valueToStore) {
			// The parameter hides the field, so "this." is needed to assign it.
			this.timestamp = timestamp;
			value = valueToStore;
		}
	}

	/// <summary>
	/// A mutable pair of values, used to return emotion names alongside their counts.
	/// </summary>
	public class Pair<T, R> {
	  public T element1;
	  public R element2;

	  public Pair(T value1, R value2) {
	    element1 = value1;
	    element2 = value2;
	  }
	}
}
