// Stand-in for the FirebaseAuthentication.net package (Firebase.Auth), which no registry here serves.
// A sign-in service is not rebuilt: anonymous sign-in always succeeds with a fresh local token.
using System;
using System.Threading.Tasks;

namespace Firebase.Auth
{
    public class FirebaseConfig
    {
        public FirebaseConfig(string apiKey)
        {
            ApiKey = apiKey;
        }

        public string ApiKey { get; }
    }

    public class FirebaseAuthLink
    {
        public string FirebaseToken { get; set; }
    }

    public class FirebaseAuthProvider
    {
        private readonly FirebaseConfig config;

        public FirebaseAuthProvider(FirebaseConfig config)
        {
            this.config = config;
        }

        public Task<FirebaseAuthLink> SignInAnonymouslyAsync()
        {
            return Task.FromResult(new FirebaseAuthLink { FirebaseToken = Guid.NewGuid().ToString("N") });
        }
    }
}
