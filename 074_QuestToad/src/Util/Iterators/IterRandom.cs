/*
 * Enumerates a collection in random order without repeats, drawing from the item list kept by the
 * IterIsolate base enumerator. MoveNext does not advance anything; it only reports whether items
 * remain. Each read of Current removes and returns one randomly chosen item, so a loop must read
 * Current exactly once per MoveNext.
 */
using System;
using System.Collections;

namespace Quest.Toad.Util.Iterators
{
	/// <summary>
	/// Summary description for IterRandom.
	/// </summary>
	public sealed class IterRandom : IterIsolate, IEnumerable
	{
		//--------------------------------------------------------------------------
		public IterRandom( IEnumerable enumerable ) : base( enumerable )
		{
		}

		//--------------------------------------------------------------------------
		public new IEnumerator GetEnumerator()
		{
			return new IterRandomEnumerator( this.enumerable.GetEnumerator() );
		}

		//--------------------------------------------------------------------------
		internal sealed class IterRandomEnumerator: IterIsolateEnumerator, IEnumerator
		{
			/// <summary>
			/// Shared by every instance and created by the first enumerator constructed.
			/// </summary>
			static private Random random = null;
		
		
			//----------------------------------------------------------------------
			internal IterRandomEnumerator( IEnumerator enumerator ) : base( enumerator )
			{
				if( random == null )
					random = new Random();
			}

			//----------------------------------------------------------------------
			public new void Reset()
			{
				// Items are consumed as they are read, so there is nothing to go back to.
				throw new NotImplementedException( "Can't reset this enumerator" );
			}

			//----------------------------------------------------------------------
			public new bool MoveNext()
			{
				if( this.items.Count == 0 )
					return false;

				return true;
			}

			//----------------------------------------------------------------------
			public new object Current
			{
				get
				{
				    //Select a random position based on the number of items
					int pos = random.Next( this.items.Count );

				    //Get the current object from the list
					object ret = this.items[ pos ];

				    //Remove the object from the isolator list
					this.items.RemoveAt( pos );

                    //Return the object
					return ret;
				}
			}
		}
	}
}
