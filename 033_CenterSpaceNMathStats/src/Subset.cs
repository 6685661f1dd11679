/*
 * Represents an ordered list of integer positions, which may repeat, used to pick rows or
 * elements. It can be built from an int array, a bool mask, an arithmetic range, or a
 * concatenation of subsets. Some members edit the indices in place and return the same instance:
 * Remove, Reverse, Unique, the setter, and ++ and --. Others return a new Subset. The set-style
 * operators keep the left operand's order, except | which goes through a sorted set. Static
 * helpers split row positions by factor levels.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
    /// <summary>
    /// Class for selecting a subset of a sample.
    /// </summary>
    /// <remarks>
    /// <para>
    /// There are three cases to consider when using a subset on a vector or matrix.
    /// <list type="bullet">
    /// <item>
    /// <description>Not all indices of the matrix are found in the subset.</description> 
    /// </item>
    /// <item>
    /// <description>All the indices are found in the subset.</description> 
    /// </item>
    /// <item>
    /// <description>
    /// The subset contains more indices than the matrix. This case occurs when the 
    /// subset is made up of indicies taken from a factor equal in length to the dataset.
    /// Indices are repeated if there are more levels in the factor than rows in the 
    /// DataTable that contains the data of interest.  
    /// </description>
    /// </item>
    /// </list>
    /// </para>
    /// <para>
    /// Implementation of <c>subset</c> is based, in part, on ideas from S-plus 
    /// documentation by Statistical Sciences, Inc.
    /// </para>
    /// </remarks>
    [Serializable]
    public class Subset : IEnumerable, ICloneable
    {
        /// <summary>
        /// Holds the indices in their given order. Duplicates and negative values are allowed. This
        /// field is null only in an instance made by the private constructor.
        /// </summary>
        private int[] indices_;

        #region Constructors

        /// <summary>
        /// Construct a subset from an integer array
        /// </summary>
        /// <param name="indices">integer array</param>
        public Subset(int[] indices)
        {
            // The caller's array is stored, not copied, so later changes through either reference
            // are visible to both.
            indices_ = indices;
        }

        public Subset(ICollection indices)
        {
            indices_ = IntArray.ToArray(indices);
        }

        public Subset(bool[] bArray)
        {
            // A first pass counts the true entries to size the array. The second pass writes each
            // true position in order, so {F,T,T,F,T} gives {1,2,4}.
            this.indices_ = new int[BoolArray.Count(bArray)];
            int iIndices = 0;
            for (int i = 0; i < bArray.Length; ++i)
                if (bArray[i])
                    indices_[iIndices++] = i;
        }
            

        /// <summary>
        /// Construct a subset that ranges from 0 up to but not including length.
        /// </summary>
        /// <param name="length">upper bound of indices.</param>
        /// <remark>
        /// Provided as a convenience.  Equivalent to calling Subset(0, length, 1).
        /// </remark>
        public Subset(int length) : this(0, length, 1)
        {
        }

        /// <summary>
        /// Construct a subset that ranges from start up to but not including length.
        /// </summary>
        /// <param name="start">initial value of indices.</param>
        /// <param name="length">length of subset.</param>
        /// <remark>
        /// Provided as a convenience.  Equivalent to calling Subset(start, length, 1).
        /// </remark>
        public Subset(int start, int length) : this(start, length, 1)
        {
        }

        /// <summary>
        /// Construct a subset based on the specified parameters.
        /// </summary>
        /// <param name="start">initial value of indices.</param>
        /// <param name="length">length of subset.</param>
        /// <param name="stepSize">step size by which the start is incremented
        /// in generating the subset indices.</param>
        public Subset(int start, int length, int stepSize)
        {
            indices_ = IntArray.Index(start, length, stepSize);
        }

        /// <summary>
        /// Construct a subset as the concatenation of subsets.
        /// </summary>
        /// <param name="subsets">Array of subsets</param>
        public Subset(Subset[] subsets)
        {
            // The loop sums all lengths first so the array is allocated once. Each subset is then
            // copied in array order, so {1,2} and {0} give {1,2,0}.
            int length = 0;
            int i;
            for (i = 0; i < subsets.Length; i++)
            {
                length += subsets[i].Length;
            }

            int loc = 0;
            indices_ = new int[length];
            for (i = 0; i < subsets.Length; i++)
            {
                int l = subsets[i].Length;
                Array.Copy(subsets[i].Indices, 0, indices_, loc, l);
                loc += l;
            }
        }

        #endregion

        #region Serialization
        private const string indicesName_ = "indices";
        
        public Subset(SerializationInfo si, StreamingContext ctx)
        {
            // Reads the same key that GetObjectData writes.
            indices_ = (int[])si.GetValue(indicesName_, typeof(int[]));
        }
        #endregion

        /// <summary>
        /// Leaves indices_ null. Only Clone uses this constructor, and it fills the field
        /// immediately.
        /// </summary>
        private Subset()
        {
        }

        /// <summary>
        /// First and Last index the array directly, so both throw on an empty subset.
        /// </summary>
        public int First { get { return indices_[0]; } }
        public int Length { get { return indices_.Length; } }

        /// <summary>
        /// Returns the internal array itself, and so does the implicit int[] conversion. Writing
        /// into it changes this Subset.
        /// </summary>
        public int[] Indices { get { return indices_; } }

        public int Last { get { return indices_[indices_.Length - 1]; } }

        public int this[int position]
        {
            get
            {
                // Checks the range explicitly so the exception message names the bad position.
                if (position < 0 || position >= indices_.Length)
                {
                    String error = String.Format("index {0} is out of bounds.", position);
                    throw new IndexOutOfRangeException(error);
                }
                return indices_[position];
            }
            set
            {
                if (position < 0 || position >= indices_.Length)
                {
                    String error = String.Format("index {0} is out of bounds.", position);
                    throw new IndexOutOfRangeException(error);
                }
                indices_[position] = value;
            }
        }

        public Subset this[Subset subset]
        {
            // Picks elements by position. For indices {10,20,30} and a subset {2,0}, the result is
            // {30,10}.
            get { return new Subset(IntArray.SubArray(indices_, subset)); }
        }

        public Subset Append(int index)
        {
            // Builds a new Subset and leaves this one unchanged.
            return new Subset(IntArray.Append(indices_, index));
        }

        public override bool Equals(Object o)
        {
            if (o == null || o.GetType() != this.GetType())
            {
                return false;
            }

            Subset s = (Subset)o;
            if (s.Length != indices_.Length)
            {
                return false;
            }

            // Compares element by element in order, so {1,2} and {2,1} are not equal.
            for (int i = 0; i < s.Length; i++)
            {
                if (this[i] != s[i])
                {
                    return false;
                }
            }

            return true;
        }


        public int Get(int index)
        {
            // Wraps positions past the end back to the start. For {5,7,9}, Get(4) gives
            // indices_[1], which is 7.
            return indices_[index % indices_.Length];
        }

        public IEnumerator GetEnumerator()
        {
            return indices_.GetEnumerator();
        }

        public override int GetHashCode()
        {
            int code = 1;
            // XOR ignores order, so subsets that are equal always share a code. Pairs of the same
            // value cancel, though: {3,3} hashes the same as an empty subset, which is 1.
            for (int i = 0; i < indices_.Length; ++i)
                code ^= this[i].GetHashCode();
            return code;
        }

        public Subset Repeat(int length)
        {
            // Cycles through the indices using Get. Repeat(5) on {5,7,9} gives {5,7,9,5,7}.
            int[] indices = new int[length];
            for (int i = 0; i < indices.Length; i++)
            {
                indices[i] = Get(i);
            }
            return new Subset(indices);
        }

        public Subset Remove(int index)
        {
            // Only the first occurrence is dropped. If the value is absent, the subset is left
            // unchanged. Either way this same instance is returned.
            int i = Functions.IndexOf(indices_, index);
            if (i >= 0)
            {
                indices_ = IntArray.DropAt(indices_, i);
            }
            return this;
        }

        public Subset Reverse()
        {
            IntArray.Reverse(indices_);
            return this;
        }

        public Subset[] Split(int n)
        {
            // The length must divide evenly by n. With 6 indices and n = 3, binLen is 2.
            if (indices_.Length % n != 0)
            {
                throw new InvalidArgumentException("Cannot evenly split subset into the specifed number of subsets.");
            }


            int binLen = indices_.Length / n;
            // Each block of binLen consecutive positions is labelled with its bin number. The
            // two-argument Split then sends each index to the bin its label names.
            int[] binIndices = IntArray.New(indices_.Length, n);
            for (int i = 0; i < n; ++i)
                IntArray.Fill(binIndices, i * binLen, binLen, i);
            return Split(n, new Subset(binIndices));
        }

        public Subset[] Split(int n, Subset binIndices)
        {
            // There is one label per index, so the lengths must match.
            if (indices_.Length != binIndices.Length)
            {
                throw new MismatchedSizeException("Invalid subset.");
            }

            ArrayList bins = new ArrayList();
            int i;
            for (i = 0; i < n; ++i)
                bins.Add(new IntList());

            for (i = 0; i < indices_.Length; i++)
            {
                // Each label must lie in 0 to n-1. Indices keep their relative order inside each
                // bin, and a bin that receives no label yields an empty subset.
                int loc = binIndices[i];
                if (loc < 0 || loc >= n)
                {
                    throw new InvalidArgumentException("Invalid subset.");
                }
                ((IntList)bins[loc]).Add(indices_[i]);
            }

            Subset[] result = new Subset[n];
            for (i = 0; i < n; i++)
            {
                result[i] = new Subset((IntList)bins[i]);
            }
            return result;
        }

        public Subset ToReverse()
        {
            // Unlike Reverse, this copies first and leaves this instance unchanged.
            int[] indices = IntArray.Copy(indices_);
            IntArray.Reverse(indices);
            return new Subset(indices);
        }

        public Subset ToUnique()
        {
            // Builds distinct values through a SortedSet-typed Set, so the result is in that set's
            // key order. Unique does the same in place.
            return new Subset(IntArray.ToArray(new Set(indices_, SetType.SortedSet).Keys));
        }

        public override String ToString()
        {
            return (new IntArray(indices_)).ToString();
        }

        public void Unique()
        {
            indices_ = IntArray.ToArray(new Set(indices_, SetType.SortedSet).Keys);
        }

        public void GetObjectData(SerializationInfo si, StreamingContext ctx)
        {
            si.AddValue(indicesName_, indices_, typeof(int[]));
        }

        public Object Clone()
        {
            // Makes a full copy of the index array, so the clone and the original can be changed
            // independently.
            Subset sub = new Subset();
            if (indices_ != null)
            {
                sub.indices_ = new int[indices_.Length];
                Array.Copy(indices_, sub.indices_, indices_.Length);
            }
            return sub;
        }

        #region Static Methods

        public static Subset[] GetGroupings(Factor f)
        {
            // The factor's level codes become the bin labels for the row positions 0 to n-1. Data
            // {0,1,0,2} with three levels gives {0,2}, {1} and {3}.
            Subset faccol = new Subset(f.Data);
            Subset allindices = new Subset(faccol.Length);
            return allindices.Split(f.NumberOfLevels, faccol);
        }

        public static Subset[,] GetGroupings(Factor f1, Factor f2)
        {
            Subset[][] vecs = new Subset[2][];

            vecs[0] = GetGroupings(f1);
            vecs[1] = GetGroupings(f2);

            // Cell (i, j) holds the rows at level i of f1 and level j of f2. Because both
            // groupings come from the same ordered row range, & keeps the rows in ascending order.
            Subset[,] result = new Subset[f1.NumberOfLevels, f2.NumberOfLevels];
            for (int i = 0; i < f1.NumberOfLevels; ++i)
                for (int j = 0; j < f2.NumberOfLevels; ++j)
                    result[i, j] = vecs[0][i] & vecs[1][j];

            return result;
        }

        public static Subset Sample(int n)
        {
            // A shuffled copy of the index range from IntArray.Index(n), for drawing rows in
            // random order.
            int[] indices = IntArray.Index(n);
            IntArray.Shuffle(indices);
            return new Subset(indices);
        }

        #endregion

        #region Operators

        public static bool operator ==(Subset x, Subset y)
        {
            // The casts to object avoid calling this operator recursively. Two nulls are equal,
            // and a null is never equal to a non-null subset.
            if ((object)x == null)
                return (object)y == null;

            return x.Equals(y);
        }

        public static bool operator !=(Subset x, Subset y)
        {
            return !(x == y);
        }

        public static Subset operator +(Subset s)
        {
            return s;
        }

        public static Subset operator -(Subset s)
        {
            // Builds a new Subset with each index negated. The operand is not changed.
            int[] indices = s.Indices;
            int[] negate = new int[indices.Length];
            for (int i = 0; i < indices.Length; i++)
                negate[i] = -indices[i];
            return new Subset(negate);
        }

        public static Subset operator ++(Subset s)
        {
            // Edits the operand's indices in place and returns the same instance. Both prefix and
            // postfix uses therefore see the shifted values, and so does Increment.
            for (int i = 0; i < s.Length; ++i)
                s[i] = s[i] + 1;
            return s;
        }

        public static Subset operator --(Subset s)
        {
            for (int i = 0; i < s.Length; ++i)
                s[i] = s[i] - 1;
            return s;
        }

        public static Subset operator +(Subset s, int x)
        {
            // Shifts each index by x into a new Subset. {1,4} + 2 gives {3,6}.
            int[] indices = new int[s.Length];
            for (int i = 0; i < indices.Length; i++)
                indices[i] = s[i] + x;
            return new Subset(indices);
        }

        public static Subset operator +(Subset x, Subset y)
        {
            // Concatenates the two subsets in order. This is not a set union, so duplicates
            // remain.
            Subset[] subsets = new Subset[2];
            subsets[0] = x;
            subsets[1] = y;
            return new Subset(subsets);
        }

        public static Subset operator -(Subset s, int x)
        {
            int[] indices = new int[s.Length];
            for (int i = 0; i < indices.Length; i++)
                indices[i] = s[i] - x;
            return new Subset(indices);
        }

        public static Subset operator -(Subset x, Subset y)
        {
            int[] xIndices = x.Indices;
            // Sorting a copy of y allows a binary search for each element of x, and leaves y
            // itself untouched. Elements of x are kept in x's order, duplicates included.
            // {4,1,4,2} - {4} gives {1,2}.
            int[] yIndices = IntArray.Copy(y.Indices);
            Array.Sort(yIndices);
            bool[] mask = new bool[x.Length];
            for (int i = 0; i < mask.Length; ++i)
                if (Array.BinarySearch(yIndices, xIndices[i]) < 0)
                    mask[i] = true;
            return x[new Subset(mask)];
        }

        public static Subset operator &(Subset x, Subset y)
        {
            int[] xIndices = x.Indices;
            int[] yIndices = IntArray.Copy(y.Indices);
            Array.Sort(yIndices);
            bool[] mask = new bool[x.Length];
            // Same scan as subtraction, keeping the matches instead. {4,1,4,2} & {2,4} gives
            // {4,4,2}.
            for (int i = 0; i < mask.Length; ++i)
                if (Array.BinarySearch(yIndices, xIndices[i]) >= 0)
                    mask[i] = true;
            return x[new Subset(mask)];
        }

        public static Subset operator |(Subset x, Subset y)
        {
            // Concatenates, then removes duplicates through ToUnique. The result follows the
            // sorted set's order, not x's order.
            return (new Subset(new Subset[] { x, y })).ToUnique();
        }

        public static Subset Negate(Subset s)
        {
            return -s;
        }

        public static Subset Increment(Subset s)
        {
            // Relies on the in-place ++ operator, so s itself is also changed by this call.
            return s++; 
        }

        public static Subset Decrement(Subset s)
        {
            return s--;
        }

        public static Subset Add(Subset x, Subset y)
        {
            return x + y;
        }

        public static Subset Add(Subset s, int x)
        {
            return s + x;
        }

        public static Subset Subtract(Subset x, Subset y)
        {
            return x - y;
        }

        public static Subset Subtract(Subset s, int x)
        {
            return s - x;
        }

        public static Subset Intersection(Subset x, Subset y)
        {
            return x & y;
        }

        public static Subset Union(Subset x, Subset y)
        {
            return x | y;
        }

        public static implicit operator int[](Subset s)
        {
            return s.Indices;
        }

        #endregion

    }
}
