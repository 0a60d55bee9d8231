// Stands in for the BillFlash ePay web-service client (CrossProduct.BillFlash). There is no service here: it answers
// that nothing is paid or pending. Only a test's own call hands it remittance records (AddRemittance), completes a
// token (CompleteToken) or asks to show a page (ShowInBrowser).
using System;
using System.Collections.Generic;

namespace CrossProduct.BillFlash
{
    public class ePayTokenResult
    {
        public ePayTokenResult(string token) { this.token = token; }
        public string token { get; }
    }

    public class BillFlash
    {
        readonly Dictionary<string, List<string>> _remittances = new Dictionary<string, List<string>>();
        readonly HashSet<string> _cancelledTokens = new HashSet<string>();

        public bool UseLiveBillFlashSite { get; set; }
        public bool UseNewDevBillFlashSite { get; set; }
        public event Action<ePayTokenResult> OnEPayTokenOperationCompleted;
        public event Func<string, bool> OnShowInBrowserRequested;

        /// <summary>New remittances of the practice account (first argument): '|' between records, ';' between fields. Each is handed out once.</summary>
        public string ePayRemittanceList(string account, string login, string password, string p4, string p5, string p6, string p7)
        {
            lock (_remittances)
            {
                List<string> items;
                if (account == null || !_remittances.TryGetValue(account, out items)) return string.Empty;
                _remittances.Remove(account);
                return string.Join("|", items);
            }
        }

        public void RemoveToken_UserCancelled(string token)
        {
            lock (_cancelledTokens) _cancelledTokens.Add(token);
        }

        public void AddRemittance(string account, params string[] fields)
        {
            lock (_remittances)
            {
                if (!_remittances.ContainsKey(account)) _remittances[account] = new List<string>();
                _remittances[account].Add(string.Join(";", fields));
            }
        }

        /// <summary>Completes the token's operation; a token the user cancelled stays cancelled.</summary>
        public bool CompleteToken(string token)
        {
            lock (_cancelledTokens) if (_cancelledTokens.Contains(token)) return false;
            OnEPayTokenOperationCompleted?.Invoke(new ePayTokenResult(token));
            return true;
        }

        public bool ShowInBrowser(string url)
        {
            return OnShowInBrowserRequested != null && OnShowInBrowserRequested(url);
        }
    }
}
