/*
 * Declares an empty public class that holds no fields and no methods.
 */
namespace Biometrics
{
	public class SensorValue {
	}
}
