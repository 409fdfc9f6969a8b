/*
 * Keeps the last maxSize scroll values for averaging; only EnqueueFloat drops the oldest to stay
 * at the cap.
 */
using System.Collections.Generic;

namespace Zalmera {
	public class FixedScrollQueue : Queue<float> {
		private int maxSize;

		public FixedScrollQueue(int maxSize) {
			this.maxSize = maxSize;
		}
	
		public bool HasScrollHistory() {
			return Count > 2;
		}

		/// <summary>
		/// Mean of the stored values; an empty queue gives 0/0, which is NaN for float.
		/// </summary>
		public float AverageInertia() {
			float total = 0.0f;
			foreach (float r in this) {
				total += r;
			}

			return total / this.Count;
		}

		public void EnqueueFloat(float value) {
			if (Count == maxSize) {
				this.Dequeue();
			}
			
			Enqueue(value);
		}
	}
}
