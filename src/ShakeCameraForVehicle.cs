using UnityEngine;

/// <summary>
/// ShakeCamera on the vehicle's camera: wobbles around its rest position while enabled, as strongly
/// as positionShakeSpeed says.
/// </summary>
public class ShakeCameraForVehicle : ShakeCamera {
}
