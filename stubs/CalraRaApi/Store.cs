// Stand-in for the app's backend: the in-memory state it holds (accounts, tokens, balances, transactions).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace CalraRaApi
{
    /// <summary>
    /// Everything the server holds. Route handlers work under lock (Sync); other areas keep their
    /// state in their own part of this class (Store.&lt;Area&gt;.cs).
    /// </summary>
    public partial class Store
    {
        public readonly object Sync = new object();
        static readonly TimeSpan ManagementTokenLifetime = TimeSpan.FromHours(1);
        static readonly TimeSpan UserTokenLifetime = TimeSpan.FromHours(1);

        public Data Data { get; }
        public List<User> Users { get; } = new List<User>();
        /// <summary>Management token -> UTC expiry.</summary>
        public Dictionary<string, DateTime> ManagementTokens { get; } = new Dictionary<string, DateTime>();
        public Dictionary<string, UserToken> UserTokens { get; } = new Dictionary<string, UserToken>();
        /// <summary>Password reset e-mails sent (address, returnURI).</summary>
        public List<(string email, string returnURI)> PasswordResets { get; } = new List<(string, string)>();

        public Store(Data data)
        {
            Data = data;
        }

        public bool IsManagementToken(string token, string accessID)
        {
            lock (Sync)
                return accessID == Data.appCredentials.authID && token != null
                    && ManagementTokens.TryGetValue(token, out var expiry) && expiry > DateTime.UtcNow;
        }

        public string NewManagementToken(out DateTime created, out DateTime expiry)
        {
            lock (Sync)
            {
                var token = Guid.NewGuid().ToString("N");
                created = DateTime.UtcNow;
                expiry = created + ManagementTokenLifetime;
                ManagementTokens[token] = expiry;
                return token;
            }
        }

        /// <summary>The open account with this e-mail (any case), or null.</summary>
        public User FindByEmail(string email)
        {
            lock (Sync)
                return Users.FirstOrDefault(u => !u.Closed && string.Equals((u.ContactDetails.email ?? "").Trim(), (email ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The open account holding this unexpired user token, or null.</summary>
        public User UserOf(string token)
        {
            lock (Sync)
                return token != null && UserTokens.TryGetValue(token, out var t) && t.ExpiryDate > DateTime.UtcNow && !t.User.Closed ? t.User : null;
        }

        /// <summary>A new URL-path-safe token (hex) and reissue key for the user.</summary>
        public UserToken NewUserToken(User user)
        {
            lock (Sync)
            {
                var now = DateTime.UtcNow;
                var t = new UserToken { Token = Guid.NewGuid().ToString("N"), ReIssueKey = Guid.NewGuid().ToString("N"), User = user, DateCreated = now, ExpiryDate = now + UserTokenLifetime };
                UserTokens[t.Token] = t;
                return t;
            }
        }

        public User Register(RegisterRequest request)
        {
            lock (Sync)
            {
                var user = new User
                {
                    UserID = Users.Count + 1,
                    ContactDetails = request.contactDetails,
                    Password = request.password,
                    Vrn = (request.vrn ?? "").Trim().ToUpperInvariant(),
                    ReferralCode = request.referralCode ?? ""
                };
                Users.Add(user);
                return user;
            }
        }

        /// <summary>Adds a transaction row and moves the balance by credit - debit.</summary>
        public Transaction AddTransaction(User user, decimal credit, decimal debit, string text, string area = "", int zoneID = 0, int transactionType = 0, string reference = "")
        {
            lock (Sync)
            {
                user.Balance += credit - debit;
                var now = DateTime.UtcNow;
                var t = new Transaction
                {
                    Date = now,
                    transactionDateTime = now.ToString("dd/MM/yyyy HH:mm"),
                    transactionID = Users.Sum(u => u.Transactions.Count) + 1,
                    zoneID = zoneID,
                    credit = credit,
                    debit = debit,
                    balance = user.Balance,
                    transactionType = transactionType,
                    ukey = Guid.NewGuid().ToString("N"),
                    transactionText = text,
                    area = area,
                    reference = reference
                };
                user.Transactions.Add(t);
                return t;
            }
        }
    }

    public class User
    {
        public int UserID { get; set; }
        public string Password { get; set; } = "";
        public ContactDetails ContactDetails { get; set; } = new ContactDetails();
        public bool AcceptsMarketing { get; set; }
        public decimal Balance { get; set; }
        /// <summary>The primary vehicle registration.</summary>
        public string Vrn { get; set; } = "";
        public string ReferralCode { get; set; } = "";
        public int PaymentTypeID { get; set; } = 1;
        public string PaymentType { get; set; } = "Account Credit";
        /// <summary>Set by unsubscribing; a closed account can't log in and its tokens stop working.</summary>
        public bool Closed { get; set; }
        public string PushToken { get; set; } = "";
        public HashSet<int> OpenedAnnouncements { get; } = new HashSet<int>();
        public List<Transaction> Transactions { get; } = new List<Transaction>();
    }

    public class UserToken
    {
        public string Token { get; set; }
        public string ReIssueKey { get; set; }
        public User User { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime ExpiryDate { get; set; }
    }

    public class ContactDetails
    {
        public string firstName { get; set; } = "";
        public string lastName { get; set; } = "";
        public string companyName { get; set; } = "";
        public string mobile { get; set; } = "";
        public string email { get; set; } = "";
        public string addressLine1 { get; set; } = "";
        public string addressLine2 { get; set; } = "";
        public string addressLine3 { get; set; } = "";
        public string addressLine4 { get; set; } = "";
        public string zip { get; set; } = "";
        public int countryID { get; set; } = 3;
    }

    public class Transaction
    {
        [JsonIgnore]
        public DateTime Date { get; set; }
        public string transactionDateTime { get; set; } = "";
        public int transactionID { get; set; }
        public int zoneID { get; set; }
        public decimal credit { get; set; }
        public decimal debit { get; set; }
        public decimal balance { get; set; }
        public int transactionType { get; set; }
        public string ukey { get; set; } = "";
        public string transactionText { get; set; } = "";
        public string area { get; set; } = "";
        public string reference { get; set; } = "";
    }
}
