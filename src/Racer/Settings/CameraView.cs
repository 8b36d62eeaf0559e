/*
 * Three choices of camera view, numbered 0 to 2 in this order.
 */
namespace Racer.Settings {
    public enum CameraView
    {
        BehindFar,
        BehindNear,
        Front
    }
}
