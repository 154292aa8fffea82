using UnityEngine;

///<summary>
///Represents a range of numbers.
///</summary>
public struct NumberRange {
	///<summary>
	///The minimum number in the range (inclusive).
	///</summary>
	public readonly float min;

	///<summary>
	///The maximum number in the range (inclusive).
	///</summary>
	public readonly float max;

	///<summary>
	///Constructs a new NumberRange with the specified minimum and maximum.
	///</summary>
	///<param name="min">The minimum number in the range (inclusive).</param>
	///<param name="max">The maximum number in the range (inclusive).</param>
	public NumberRange(float min, float max) {
		this.min = min;
		this.max = max;
	}

	///<summary>
	///Gets the length of the range.
	///</summary>
	public float length {
		get {
			// This is negative when min exceeds max (-2 for the inverted [3,1]) and zero for a
			// single point.
			return max - min;
		}
	}

	///<summary>
	///Computes the range intersection between this range and another.
	///</summary>
	///<param name="withRange">Another NumberRange.</param>
	///<returns>The range intersection.</returns>
	public NumberRange Intersection(NumberRange withRange) {
		return Intersection(min, max, withRange.min, withRange.max);
	}

	///<summary>
	///Determines if the range contains the specified number.
	///</summary>
	///<param name="number">The number to test.</param>
	///<returns>True if the range contains the specified number.</returns>
	public bool Contains(float number) {
		return Contains(min, max, number);
	}

	///<summary>
	///Computes the range intersection between two ranges.
	///</summary>
	///<param name="min1">The minimum number of the first range.</param>
	///<param name="max1">The maximum number of the first range.</param>
	///<param name="min2">The minimum number of the second range.</param>
	///<param name="max2">The maximum number of the second range.</param>
	///<returns>The range intersection.</returns>
	public static NumberRange Intersection(float min1, float max1, float min2, float max2) {
		float intersectMin = Mathf.Max(min1, min2);
		float intersectMax = Mathf.Min(max1, max2);
		
		// Disjoint ranges give an inverted result rather than an empty one. [0,1] and [3,4] yield
		// min 3, max 1.
		return new NumberRange(intersectMin, intersectMax);
	}

	///<summary>
	///Determines if the number is within the range [min, max].
	///</summary>
	///<param name="min">The minimum number of the range.</param>
	///<param name="max">The maximum number of the range.</param>
	///<param name="number">The number to search for.</param>
	///<returns>True if the range contains the specified number.</returns>
	public static bool Contains(float min, float max, float number) {
		// Both ends are inclusive. When min exceeds max, this is always false.
		return number >= min && number <= max;
	}

	///<summary>
	///Determines if the two ranges intersect.
	///</summary>
	///<param name="min1">The minimum number of the first range.</param>
	///<param name="max1">The maximum number of the first range.</param>
	///<param name="min2">The minimum number of the second range.</param>
	///<param name="max2">The maximum number of the second range.</param>
	///<returns>True if the two ranges intersect.</returns>
	public static bool Intersects(float min1, float max1, float min2, float max2) {
		// Touching endpoints count as overlapping because Contains is inclusive. The last test
		// catches the first range lying wholly inside the second: for [2,3] and [0,5], neither 0
		// nor 5 is in [2,3], but 2 is in [0,5].
		return Contains(min1, max1, min2) || Contains(min1, max1, max2) || Contains(min2, max2, min1);
	}
}
