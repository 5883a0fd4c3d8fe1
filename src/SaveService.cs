/*
 * Holds SaveService, whose SaveAndView takes a file name, a content type and a memory stream.
 */
using System;
using System.IO;
using System.Net.Mime;
using RalteBex;

namespace RalteBex
{
    public class SaveService
    {
        public void SaveAndView(string filename, String contentType, MemoryStream stream)

        {

        }
    }
}
