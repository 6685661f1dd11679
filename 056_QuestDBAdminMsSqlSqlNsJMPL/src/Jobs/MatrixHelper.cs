using System;
using System.Collections;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep;

using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs
{
	internal sealed class MatrixHelper
	{
		/**<exclude/>Класс-матрица*/
		public class Matrix
		{
			#region (Class)MatrixHelper.Matrix's Methods
			//<summary>
			//Create empty matrix
			//</summary>
			/**<exclude/>Создать пустую матрицу*/
			public Matrix()
			{
			}
			#endregion (Class)MatrixHelper.Matrix's Methods

			#region (Class)MatrixHelper.Matrix's Get\Set Property
			//<summary>OBJ</summary>
			private int[,]m;
			public int[,] Object 
			{
				get{return m;}
				set{m = value;}
			}
			#endregion (Class)MatrixHelper.Matrix's Get\Set Property

			//<summary>
			//Init matrix
			//</summary>
			/**<exclude/>Инициализация матрицы*/
			public void Init(int Size)
			{
				m = new int [Size, Size];
			}
		    
			//<summary>
			//Init matrix
			//</summary>
			/**<exclude/>Инициализация матрицы*/
			public Matrix(int Size)
			{
				this.Init(Size);
			}
		    
			//<summary>
			//Matrix multiplication
			//</summary>
			/**<exclude/>Матричное умножение*/
			public static int[,] MatrixMultiply(int [,] A, int[,] B)
			{
				// Both operands are taken as square and of the same size as A. A smaller B throws
				// IndexOutOfRangeException, and a larger one is partly ignored.
				int Size = A.GetLength(0);
				int[,] R = new int[Size, Size];
				for(int i = 0;i < Size;i++)
				{
					for(int j = 0;j < Size;j++)
					{
						int MSum = 0;
						for(int k = 0;k < Size;k++)
						{
							// Entries count walks, not just 0/1 reachability, so they can grow
							// large with the power. Overflow is unchecked and wraps silently.
							MSum = MSum + A[i,k] * B[k,j];
						}
						R[i,j] = MSum;
					}
				}
				return R;
			}
			//<summary>
			//Перегрузка метода MatrixMultiply(int [,] A, int[,] B)
			//</summary>
			/**<exclude/>Перегрузка метода MatrixMultiply(int [,] A, int[,] B)*/
			public static Matrix MatrixMultiply(Matrix A, Matrix B)
			{
				Matrix R = new Matrix();
				R.Object = Matrix.MatrixMultiply(A.Object, B.Object);
				return R;
			}
		    
			//<summary>
			//Matrix additive
			//</summary>
			/**<exclude/>Матричное сложение*/
			public static int[,] MatrixAdd(int [,] A, int[,] B)
			{
				int Size = A.GetLength(0);
				int[,] R = new int[Size, Size];
				for(int i = 0;i < Size;i++)
				{
					for(int j = 0;j < Size;j++)
					{
						R[i,j] = A[i,j] + B[i,j];
					}
				}
				return R;
			}
			//<summary>
			//Перегрузка метода MatrixAdd(int [,] A, int[,] B)
			//</summary>
			/**<exclude/>Перегрузка метода MatrixAdd(int [,] A, int[,] B)*/
			public static Matrix MatrixAdd(Matrix A, Matrix B)
			{
				Matrix R = new Matrix();
				R.Object = Matrix.MatrixAdd(A.Object, B.Object);
				return R;
			}
		}
        

		//<summary>
		//Counting clouser of graph on matrix
		//</summary>
		/**<exclude/>Получить транзитивное замыкание на основе матрицы*/
		public static int[,] GetReachabilityMatrix(int [,] m)
		{
			//1)Solution for simplest case
			int RecursionDepth = m.GetLength(0);
			// A one-step graph returns only its self-loop entry.
			if(RecursionDepth == 1)
			{
				int[,] R = new int[1,1];
				R[0,0] = m[0,0];
				return R;
			}
		    
			//2)Updating
			Matrix[] MStorage = new Matrix [RecursionDepth];
			MStorage[0] = new Matrix();
			MStorage[0].Object = m;
			for(int i = 1;i < RecursionDepth;i++)
			{
				MStorage[i] = new Matrix();
				MStorage[i].Object = Matrix.MatrixMultiply(MStorage[i-1].Object,m);
			}
		    
			//3)Summ of matrixes
			for(int i = 1;i < RecursionDepth;i++)
			{
				// MatrixAdd returns a new matrix, so MStorage[0] is replaced and the other powers
				// stay unchanged.
				MStorage[0] = Matrix.MatrixAdd(MStorage[0],MStorage[i]);
			}
		    
			//4)Result
			return MStorage[0].Object;
		}
		//<summary>
		//Search for circles in graph
		//</summary>
		/**<exclude/>Search for circles in graph*/
		public static ArrayList SearchForCircles(int[,] A, int PathLength)
		{
			ArrayList Circles = new ArrayList();
		    
			int Size = A.GetLength(0);
		    
			//1)Counting of all achievable matrices
			Matrix[] Powers = new Matrix [PathLength];
			int [,] ptr = A;
			for(int i = 0; i<PathLength;i++)
			{
				Powers[i] = new Matrix(Size);
				Powers[i].Object = ptr;
				ptr = Matrix.MatrixMultiply(ptr, A);
			}
		    
			//2)Extract elements in main diagonal of raising to PathLength power matrix
			ArrayList Pathes = new ArrayList();
			for(int i=0;i<Size;i++)
			{
				// A positive diagonal in A^PathLength means vertex i lies on a closed walk of
				// exactly PathLength edges.
				if(Powers[PathLength-1].Object[i, i] > 0)
				{
					Pathes.Add(i);
				}
			}
		    
			//3)Scan for circles
			for(int PtrStart = 0; PtrStart < Pathes.Count;PtrStart++)
			{
				int nPtr = (int)Pathes[PtrStart];
		    
				//Add first element of path(its number)
				int[] OnePath = new int [PathLength];
				int[] PowBreakPoints = new int [PathLength];
				OnePath[0] = nPtr;
				PowBreakPoints[0] = PathLength - 1;
				int ArrayDepth = 1;
		    
				bool BadPath = false;
				for(int i=0;i<Pathes.Count;i++)
				{
					if(PtrStart != i)
					{
						int n = (int)Pathes[i];
						for(int j = 0;j<PathLength - 1;j++)
						{
							// Another cycle vertex n joins this path when nPtr reaches n in j+1
							// edges and n returns in PathLength-j-1 edges, which together make
							// PathLength. The second index is PathLength-j-2 because Powers is
							// zero-based.
							if(Powers[j].Object[nPtr, n] > 0 && Powers[PathLength - j -2].Object[n, nPtr] > 0)
							{
								//Stop scan if path can't be added
								if(ArrayDepth >= PathLength)
								{
									BadPath = true;
									break;
								}
								//Add one more element to path
								OnePath[ArrayDepth] = n;
								//Fill breakpoints
								PowBreakPoints[ArrayDepth] = PathLength - j - 2;
								ArrayDepth++;
							}
						}
					}
				}
		        // A path with unfilled slots, or with any repeated vertex, is rejected.
		        if (ArrayDepth < PathLength)
		        {
		            BadPath = true;
		        }
		        for (int i = 1; i < PathLength; i++)
		        {
		            for (int j = i - 1; j >= 0; j--)
		            {
		                if (OnePath[i] == OnePath[j])
		                {
		                    BadPath = true;
		                    break;
		                }
		            }
		        }
		        if (!BadPath)
				{
					//Create sorted by breakpoints path
					int[] SortedPath = new int[PathLength];
					for(int i=0;i<PathLength;i++)
					{
						// Sorts the vertices by descending edges left to return. The start, with
						// PathLength-1, comes first.
						int PtrStep = PathLength - 1 - i;
		    
						//Search for step
						int j = 0;
						for(;j<PathLength;j++)
						{
							if(PowBreakPoints[j] == PtrStep)
							{
								break;
							}
						}
						SortedPath[i] = OnePath[j];
					}
					int k;
					for (k = 0; k < PathLength; k++)
					{
					    OnePath[k] = SortedPath[k];
					}
		    		
					//Check is Path already saved
					bool flagAlreadyAdded = false;
					for(int i=0;i<Circles.Count;i++)
					{
						int[] pth;
						pth = (int[])Circles[i];
						flagAlreadyAdded = ComparePath(pth, OnePath);
						if(!flagAlreadyAdded)	//Further compare with but with shifting
						{
						    // Checks every rotation, so the same loop reached from another start
						    // vertex is stored once.
						    int[] ShiftedPath = OnePath;
						    for (int r = 0; r < PathLength; r++)
						    {
						        ShiftedPath = MatrixHelper.ShiftPath(ShiftedPath);
						        flagAlreadyAdded = MatrixHelper.ComparePath(pth, ShiftedPath);
						        if(flagAlreadyAdded)
						        {
						            break;
						        }
						    }
						}
						if(flagAlreadyAdded)
						{
						    break;
						}
					}
		    
					if(!flagAlreadyAdded)
					{
						Circles.Add(OnePath);
					}
				}
			}
		    
			return Circles;
		}
	    
		/**<exclude/>Compare pathes with max equal deep*/
		private static bool ComparePath(int[] p1, int[] p2)
		{
			// Compares over p1's length only, so p2 must be at least as long. All stored paths
			// share PathLength.
			for(int i=0;i<p1.Length;i++)
			{
				if(p1[i] != p2[i])
				{
					return false;
				}
			}
			return true;
		}
	    
		/**<exclude/>Shift path*/
		private static int[] ShiftPath(int[] p1)
		{
			int[] Res = new int[p1.Length];
			// Rotates left by one: {a,b,c} becomes {b,c,a}. A new array is returned and the input
			// is left unchanged.
			Res[p1.Length - 1] = p1[0];
			for(int i=0;i<p1.Length - 1;i++)
			{
				Res[i] = p1[i+1];
			}
			return Res;
		}
	}
}
