/*
 * Declares a smoother with one Smooth method that takes no parameters and returns nothing.
 */
namespace TriangleNet.Smoothing
{
	public interface ISmoother
	{
		void Smooth();
	}
}
