/*
 * A 3x3 transform matrix for gaze points, stored row-major as nine doubles. Transform treats a
 * point as the column (x, y, 1), multiplies it through, and divides by the bottom row's result.
 * Affine matrices, whose bottom row is 0 0 1, map plainly, while other bottom rows give a
 * perspective mapping. The class also builds identity and translation matrices, computes the
 * determinant, inverse and transpose into new matrices, and blends two matrices cell by cell for
 * interpolation.
 */
using System;
using System.Linq;

namespace QuariLix.Gaze.Data.Transformations
{
    /// <summary>
    /// Represents a 3x3 matrix <see cref="http://mathworld.wolfram.com/TransformationMatrix.html"/>
    /// used to transform gaze data coordinates.
    /// </summary>
    /// <remarks>
    /// http://www.education.rec.ri.cmu.edu/previews/chemistry/compmeth/tutorials/matrix1/index.html
    /// http://graphics.ucsd.edu/courses/cse167_2004/index_files/notes_11.pdf
    /// http://www.codeproject.com/Articles/17862/Perspective-transformation-using-3X3-matrix
    /// http://www.codeproject.com/Articles/42031/Inverse-of-a-3x3-matrix
    /// </remarks>
    public class GazeTransformMatrix
    {
        /// <summary>
        /// Row-major cells: indices 0-2 form the top row, 3-5 the middle row and 6-8 the bottom
        /// row. Every constructor leaves exactly nine entries.
        /// </summary>
        private double[] m;

        /// <summary>
        /// Creates an instance of a matrix that when used to transform gaze data position does not change the data position.
        /// </summary>
        public GazeTransformMatrix()
        {
            m = new double[9];

            m[0] = 1;
            m[1] = 0;
            m[2] = 0;

            m[3] = 0;
            m[4] = 1;
            m[5] = 0;

            m[6] = 0;
            m[7] = 0;
            m[8] = 1;
        }

        /// <summary>
        /// Creates an instance of a matrix from the array of numbers. Only the following sizes are possible (the order of matrix elements below is from the top left corner to the bottom right one):
        /// 9 elements: Full 3x3 matrix
        /// 6 elements: 3x2 matrix (only affine transformations)
        /// 4 elements: 2x2 matrix
        /// </summary>
        public GazeTransformMatrix(double[] elements)
        {
            if (elements == null)
            {
                throw new System.ArgumentNullException("elements");
            }

            switch (elements.Length)
            {
                case 9:
                    {
                        // The caller's array is kept, not copied, so later changes to that array
                        // change this matrix.
                        m = elements;
                    }
                    break;
                // The six values fill the top two rows in order, and the bottom row becomes 0 0 1,
                // so the matrix stays affine.
                case 6: //3x2
                    {
                        m = new double[9];
                        for (int i = 0; i < 6; i++)
                        {
                            m[i] = elements[i];
                        }
                        m[6] = 0;
                        m[7] = 0;
                        m[8] = 1;
                    }
                    break;
                // [a, b, c, d] becomes rows (a b 0), (c d 0) and (0 0 1): a linear map with no
                // translation.
                case 4: //2x2
                    {
                        m = new double[9];
                        m[0] = elements[0];
                        m[1] = elements[1];
                        m[2] = 0;

                        m[3] = elements[2];
                        m[4] = elements[3];
                        m[5] = 0;

                        m[6] = 0;
                        m[7] = 0;
                        m[8] = 1;

                    }
                    break;
                default:
                    throw new System.ArgumentException("Possible matrix sizes are only: 2x2, 3x2 and 3x3");
            }
        }

        /// <summary>
        /// Raw row-major access; an index outside 0 to 8 throws from the array.
        /// </summary>
        public double this[int i]
        {
            get { return m[i]; }
            set { m[i] = value; }
        }

        /// <summary>
        /// Named accessors for cells 0 through 8 in order; MTx and MTy are the translation cells 2
        /// and 5.
        /// </summary>
        public double Mxx { get { return m[0]; } set { m[0] = value; } }
        public double Myx { get { return m[1]; } set { m[1] = value; } }
        public double MTx { get { return m[2]; } set { m[2] = value; } }
        public double Mxy { get { return m[3]; } set { m[3] = value; } }
        public double Myy { get { return m[4]; } set { m[4] = value; } }
        public double MTy { get { return m[5]; } set { m[5] = value; } }
        public double Mxw { get { return m[6]; } set { m[6] = value; } }
        public double Myw { get { return m[7]; } set { m[7] = value; } }
        public double Mww { get { return m[8]; } set { m[8] = value; } }

        public GazePositionCoordinates Transform(GazePositionCoordinates eyeCoordinates)
        {
            double x = this.m[0] * eyeCoordinates.X + this.m[1] * eyeCoordinates.Y + this.m[2];
            double y = this.m[3] * eyeCoordinates.X + this.m[4] * eyeCoordinates.Y + this.m[5];
            // For an affine matrix w is 1. A point where w is 0 gives infinite or NaN coordinates
            // rather than an exception.
            double w = this.m[6] * eyeCoordinates.X + this.m[7] * eyeCoordinates.Y + this.m[8];

            x /= w;
            y /= w;

            return new GazePositionCoordinates(x, y);
        }

        /// <summary>
        /// <see cref="http://mathworld.wolfram.com/Determinant.html"/>
        /// </summary>
        public double Det()
        {
            // Cofactor expansion along the top row; the identity matrix gives 1.
            return m[0] * (m[4] * m[8] - m[5] * m[7]) - m[1] * (m[3] * m[8] - m[5] * m[6]) + m[2] * (m[3] * m[7] - m[4] * m[6]);
        }

        /// <summary>
        /// Inverse of a 3x3 matrix <see cref="http://mathworld.wolfram.com/Matrix2x2.html"/> 
        /// or <see cref="http://mathworld.wolfram.com/MatrixInverse.html"/>
        /// </summary>
        public GazeTransformMatrix Inverse()
        {
            double det = Det();
            // A singular matrix has a det of 0, which gives infinite or NaN entries rather than an
            // exception. Each entry is a cofactor placed in transposed position:
            // TranslateMatrix(3, 4) has det 1 and inverts to a translation by (-3, -4).
            double invDet = 1 / det;
            return new GazeTransformMatrix(
                new[]{
                (m[4] * m[8] - m[5] * m[7])*invDet,
                (m[2] * m[7] - m[1] * m[8])*invDet,
                (m[1] * m[5] - m[2] * m[4])*invDet,
                (m[5] * m[6] - m[3] * m[8])*invDet,
                (m[0] * m[8] - m[2] * m[6])*invDet,
                (m[2] * m[3] - m[0] * m[5])*invDet, 
                (m[3] * m[7] - m[4] * m[6])*invDet,
                (m[1] * m[6] - m[0] * m[7])*invDet,
                (m[0] * m[4] - m[1] * m[3])*invDet});
        }

        public static GazeTransformMatrix Inverse(GazeTransformMatrix matrix)
        {
            return matrix.Inverse();
        }

        /// <summary>
        /// <see cref="http://en.wikipedia.org/wiki/Transpose"/>
        /// <see cref="http://mathworld.wolfram.com/Matrix2x2.html"/>
        /// </summary>
        public GazeTransformMatrix Transpose()
        {
            // Rows become columns, so a translation moves into the bottom row, and Transform then
            // treats it as a perspective term.
            return new GazeTransformMatrix(
                new double[] {
                    this.m[0],this.m[3],this.m[6],
                    this.m[1],this.m[4],this.m[7],
                    this.m[2],this.m[5],this.m[8]});
        }

        public static GazeTransformMatrix Transpose(GazeTransformMatrix matrix)
        {
            return matrix.Transpose();
        }

        /// <summary>
        /// Starts from identity and sets cells 2 and 5, so Transform maps (x, y) to (x + Tx, y +
        /// Ty).
        /// </summary>
        public static GazeTransformMatrix TranslateMatrix(double Tx, double Ty)
        {
            return new GazeTransformMatrix()
            {
                MTx = Tx,
                MTy = Ty
            };
        }

        /// <summary>
        /// Mixes each of the nine cells on its own: coeff 0 gives matrix1's values, 1 gives
        /// matrix2's, and 0.5 gives their average. The result owns a new array.
        /// </summary>
        public static GazeTransformMatrix Lerp(double coeff, GazeTransformMatrix matrix1, GazeTransformMatrix matrix2)
        {
            int count = matrix1.m.Length;
            double[] m1 = matrix1.m;
            double[] m2 = matrix2.m;
            double[] n = new double[count];
            for (int i = 0; i < count; i++)
            {
                n[i] = (1 - coeff) * m1[i] + coeff * m2[i];
            }
            return new GazeTransformMatrix(n);
        }
    }
}
