/*
 * Bundles a list of error messages with one SlipSettings object for an Excel-related response.
 */
using System.Collections.Generic;

namespace welriDor.Common.Models;

public class ExcelResponseServerInfo
{
    public List<string> ErrorMessages { get; set; }

    public SlipSettings SlipSettings { get; set; }
}
