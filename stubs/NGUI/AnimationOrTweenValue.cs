// Not an NGUI class: a value of one of the program's AnimationOrTween enums, which the stand-ins cannot name.
// Holds a value of one of the AnimationOrTween enums (Direction, DisableCondition), which the program declares
// itself (MoGlobalConstants.cs) and the stand-ins cannot name. It takes any enum value and keeps its number; ==
// compares numbers. The numbers are the program's: Forward 1, Toggle 0, Reverse -1; DisableAfterForward 1,
// DoNotDisable 0, DisableAfterReverse -1.
public struct AnimationOrTweenValue
{
	readonly int mNumber;

	public AnimationOrTweenValue(int number)
	{
		mNumber = number;
	}

	public int number
	{
		get { return mNumber; }
	}

	public static implicit operator AnimationOrTweenValue(System.Enum value)
	{
		return new AnimationOrTweenValue(System.Convert.ToInt32(value));
	}

	public static bool operator ==(AnimationOrTweenValue a, AnimationOrTweenValue b)
	{
		return a.mNumber == b.mNumber;
	}

	public static bool operator !=(AnimationOrTweenValue a, AnimationOrTweenValue b)
	{
		return a.mNumber != b.mNumber;
	}

	public override bool Equals(object obj)
	{
		return obj is AnimationOrTweenValue && ((AnimationOrTweenValue)obj).mNumber == mNumber;
	}

	public override int GetHashCode()
	{
		return mNumber;
	}

	public override string ToString()
	{
		return mNumber.ToString();
	}
}
