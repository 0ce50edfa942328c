using System;
using System.Linq;

namespace MauiApp5.Shared.DTOs.Payment
{
    /// <summary>
    /// Fetch actual Billing Information from DB for fetching 
    /// </summary>
    public class BillingInformationResultDto
    {
        public Guid BillingId
        {
            get; set;
        }
    }
}
