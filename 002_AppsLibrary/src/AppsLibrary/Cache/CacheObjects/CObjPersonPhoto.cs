/*
 * Holds a person id and hands the CObj base a fixed data-file name.
 */
using System;

namespace AppsLibrary.Cache.CacheObjects
{
    public class CObjPersonPhoto: CObj
    {
        public Int32 IdPerson;

        public CObjPersonPhoto() : base("personphoto.dat") { }
    }
}
