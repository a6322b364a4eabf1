/*
 * Raised when StringDouble subtraction, multiplication or division meets a non-numeric operand.
 */
using System;

namespace QuariLix
{
    public class OperationProhibitedForNonDoubleValueException : Exception
    {
        public OperationProhibitedForNonDoubleValueException(string message = null) : base(message)
        {

        }
    }
}
