/*
 * Declares one recorded gaze sample: its timestamps, trial, data values and a copy method.
 */
using System;

namespace QuariLix.Gaze.Data
{
	public interface IGazeDataSample
	{
		long Microseconds { get; }
		DateTime Time { get; }
		int Trial { get; }
		StringDouble[] Data { get; }

		IGazeDataSample Clone();
	}
}
