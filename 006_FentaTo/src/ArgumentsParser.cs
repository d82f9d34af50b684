/*
 * Turns a command-line array into id/value pairs, where an id is any argument starting with the
 * prefix char given to the constructor. Parse walks the array once and pairs each id with the next
 * non-id argument, or with an empty string when another id or the end of the array follows. The
 * lookup members then only query the stored pairs, so they see results only after Parse has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FentaTo
{
    public class ArgumentsParser
    {
        private char ArgumentIdFirstChar;
        public int ArgumentsCount => ArgumentValues.Count;

        Dictionary<string, string> ArgumentValues = new Dictionary<string, string>();

        public ArgumentsParser(char idFirstChar)
        {
            ArgumentIdFirstChar = idFirstChar;
        }

        /// <summary>
        /// Example with prefix '-': {"-a","1","-b"} gives "-a"="1" and "-b"="". {"-a","1","2"}
        /// throws, because id was reset to null after "1" and "2" has no id before it. Ids are
        /// stored with their prefix char, and a repeated id makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        public void Parse(string[] args)
        {
            string id = null;
            foreach (var arg in args)
            {                
                if (IsArgumentId(arg))
                {
                    if (!string.IsNullOrEmpty(id)) //add argument without value
                    {
                        ArgumentValues.Add(id, string.Empty);
                    }
                    id = arg; //change to current argument                    
                }
                else 
                {
                    if (string.IsNullOrEmpty(id)) //missing argument id
                    {
                        throw new Exception("Incorect program arguments list");
                    }
                    ArgumentValues.Add(id, arg);
                    id = null; //switch to argument-id expecteding mode
                }
            }

            //set empty value for last argument in list
            if (!string.IsNullOrEmpty(id))
            {
                ArgumentValues.Add(id, string.Empty);
            }
        }

        private bool IsArgumentId(string argument)
        {
            return argument[0] == ArgumentIdFirstChar;
        }

        public bool Exists(string argId)
        {
            return ArgumentValues.ContainsKey(argId);
        }

        public string this[string argId] => GetValue(argId);

        public string GetValue(string argId)
        {
            // Throws KeyNotFoundException for an id that was not parsed; use Exists or the
            // overload with a default when the id is optional.
            return ArgumentValues[argId];
        }

        public string GetValue(string argId, string defaultValue)
        {
            if (ArgumentValues.ContainsKey(argId))
            {
                return ArgumentValues[argId];
            }
            else
            {
                return defaultValue;
            }
        }

        public bool ArgumentsDefined(string[] arguments)
        {
            return arguments.All(x => Exists(x));
        }
    }
}
