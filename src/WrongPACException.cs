/*
 * Thrown for a missing "FPAC" signature; it always reports one fixed message.
 */
using System;

namespace PAC_File_Changer
{
    public class WrongPACException : Exception
    {
        public override string Message
        {
            get
            {
                return "File has an incorrect structure!";
            }
        }
    }
}
