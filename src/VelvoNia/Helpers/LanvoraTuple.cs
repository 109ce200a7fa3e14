/*
 * Provides immutable three- and four-item tuples with value equality. The == operator compares the
 * items pairwise with their own Equals, and Equals defers to it after requiring the exact same
 * closed type. GetHashCode combines the item hashes, and Unpack passes the items to a callback.
 */
using System;

namespace VelvoNia.Helpers
{
	public sealed class LanvoraTuple<T1, T2, T3>
	{
		private readonly T1 item1;
		private readonly T2 item2;
		private readonly T3 item3;
		
		public LanvoraTuple( T1 item1, T2 item2, T3 item3 )
		{
			this.item1 = item1;
			this.item2 = item2;
			this.item3 = item3;
		}
		
		public T1 Item1 { get { return this.item1; } }
		public T2 Item2 { get { return this.item2; } }
		public T3 Item3 { get { return this.item3; } }
		
		public override int GetHashCode()
		{
			// Combines the item hashes from seed 17 with multiplier 23. Items 1, 2 and 3 give
			// 17*23+1 = 392, then 9018, then 207417. Overflow wraps in the default unchecked
			// context.
			int hash = 17;
			hash = hash * 23 + item1.GetHashCode();
			hash = hash * 23 + item2.GetHashCode();
			hash = hash * 23 + item3.GetHashCode();
			return hash;
		}

		public override bool  Equals( object o )
		{
			// The runtime types must match exactly, so a tuple with different type arguments is
			// never equal.
			if( o == null || (o.GetType() != typeof( LanvoraTuple<T1, T2, T3> )) )
			{
				return false;
			}


			LanvoraTuple<T1, T2, T3> _other = (LanvoraTuple<T1, T2, T3>) o;

			return this == _other;
		}

		public void Unpack( Action<T1, T2, T3> unpackerDelegate )
		{
			unpackerDelegate( Item1, Item2, Item3 );
		}

		public static bool operator == ( LanvoraTuple<T1, T2, T3> a, LanvoraTuple<T1, T2, T3> b )
		{
			// Two references to the same object, including two nulls, are equal; if exactly one
			// side is null, they are not.
			if( ReferenceEquals( a, b ) )
			{
				return true;
			}

			if( ReferenceEquals( a, null ) || ReferenceEquals( b, null ) )
			{
				return false;
			}

			return (a.item1.Equals( b.item1 ) && a.item2.Equals( b.item2 ) && a.item3.Equals( b.item3 ));
		}
		
		public static bool operator != ( LanvoraTuple<T1, T2, T3> a, LanvoraTuple<T1, T2, T3> b )
		{
			return !(a == b);
		}
	}

	public sealed class LanvoraTuple<T1, T2, T3, T4>
	{
		private readonly T1 item1;
		private readonly T2 item2;
		private readonly T3 item3;
		private readonly T4 item4;
		
		public LanvoraTuple( T1 item1, T2 item2, T3 item3, T4 item4 )
		{
			this.item1 = item1;
			this.item2 = item2;
			this.item3 = item3;
			this.item4 = item4;
		}
		
		public T1 Item1 { get { return this.item1; } }
		public T2 Item2 { get { return this.item2; } }
		public T3 Item3 { get { return this.item3; } }
		public T4 Item4 { get { return this.item4; } }
		
		public override int GetHashCode()
		{
			int hash = 17;
			// Same combination as the three-item tuple with a fourth step: items 1, 2, 3 and 4
			// give 207417*23+4 = 4770595.
			hash = hash * 23 + item1.GetHashCode();
			hash = hash * 23 + item2.GetHashCode();
			hash = hash * 23 + item3.GetHashCode();
			hash = hash * 23 + item4.GetHashCode();
			return hash;
		}

		public override bool  Equals( object o )
		{
			if( o == null || (o.GetType() != typeof( LanvoraTuple<T1, T2, T3, T4> )) )
			{
				return false;
			}


			LanvoraTuple<T1, T2, T3, T4> _other = (LanvoraTuple<T1, T2, T3, T4>) o;

			return this == _other;
		}

		public void Unpack( Action<T1, T2, T3, T4> unpackerDelegate )
		{
			// Lets a caller receive the four items as separate lambda parameters.
			unpackerDelegate( Item1, Item2, Item3, Item4 );
		}

		public static bool operator == ( LanvoraTuple<T1, T2, T3, T4> a, LanvoraTuple<T1, T2, T3, T4> b )
		{
			if( ReferenceEquals( a, b ) )
			{
				return true;
			}

			if( ReferenceEquals( a, null ) || ReferenceEquals( b, null ) )
			{
				return false;
			}

			return (a.item1.Equals( b.item1 ) && a.item2.Equals( b.item2 ) && a.item3.Equals( b.item3 ) && a.item4.Equals( b.item4 ));
		}
		
		public static bool operator != ( LanvoraTuple<T1, T2, T3, T4> a, LanvoraTuple<T1, T2, T3, T4> b )
		{
			return !(a == b);
		}
	}
}
