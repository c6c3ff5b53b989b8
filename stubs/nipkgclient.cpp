// STAND-IN: this is not the native package-manager client library that src/ wraps. That
// library is a whole host program that can't be had here, so this plain stand-in takes its
// place (built as libnipkgclient.so by stubs/nipkgclient.targets). It keeps the configuration
// in an INI file, reads feeds from folders on the local disk and reports only what it
// computes from those files and from the request's options. It uses no network and installs
// no files.

#include <atomic>
#include <condition_variable>
#include <cstdint>
#include <cctype>
#include <cstdlib>
#include <fstream>
#include <map>
#include <memory>
#include <mutex>
#include <sstream>
#include <string>
#include <sys/stat.h>
#include <thread>
#include <utility>
#include <vector>

namespace
{

// Result codes, with the numbers of src/WelviLinResult.cs.
enum class WelviLinResult : int32_t
{
    Success = 0,
    InvalidRequestHandle = -125002,
    RepositoryNameAlreadyTaken = -125006,
    RepositoryUriAlreadyTaken = -125007,
    UnknownErrorOccuredInCallback = -125014,
    InvalidVersionString = -125016,
    PackageDoesNotExist = -125022,
    FailedToOpenFile = -125024,
    InvalidPath = -125025,
    UserCancelledRequest = -125029,
    CouldNotDownloadRepository = -125031,
    AttributeValueNotValidBoolean = -125035,
    MissingAttributeColonSeparator = -125039,
    EmptyConfigAttributeName = -125045,
    CannotLoadRepository = -125048,
    CompareVersionsInvalidOperator = -125055,
    PackagePathCannotBeEmpty = -125063,
    UnsolvableTransaction = -125067,
    EulasNotAccepted = -125068,
    SettingNotConfigurable = -125069,
    EmptyRepositoryName = -125072,
    EmptyRepositoryUri = -125073,
    RepositoryDoesNotExist = -125079,
    EulaDisplayPackagesNotFound = -125080,
    ProxyAuthenticationRequired = -125092,
    InternalBadArgument = -125200,
    InternalNotImplemented = -125201,
    InternalUndefinedError = -125202,
    InternalInvalidObjectState = -125208,
    SolverProblemJobUnknownPackage = -126106,
    SolverProblemNothingProvidesDependency = -126110,
};

enum class WelviLinRequestOption : uint32_t
{
    OnCallbackWarning = 1,
    OnCallbackData = 2,
    OnCallbackProgress = 3,
    OnCallbackCompleted = 4,
    UserData = 5,
    PackageNamesArray = 6,
    ComplexInstallPackageNamesArray = 8,
    ComplexUpgradePackageNamesArray = 10,
    ComplexRemovePackageNamesArray = 12,
    RepositoryNamesArray = 14,
    Flags = 15,
    PackageName = 19,
    PackagePath = 20,
    PackageAction = 21,
    RepositoryUri = 22,
    RepositoryName = 23,
    ConfigurationAttributeName = 26,
    ConfigurationAttributeValue = 27,
};

enum class WelviLinRequestType : uint32_t
{
    PoolListAvailablePackages = 1,
    PoolListInstalledPackages = 2,
    PoolListUpgradable = 3,
    ConfigurationGet = 4,
    ConfigurationSet = 5,
    ConfigurationRepositoryAdd = 6,
    ConfigurationRepositoryRemove = 7,
    ConfigurationRepositoryEdit = 8,
    ConfigurationRepositoryList = 9,
    RepositoryUpdate = 14,
    PackageInvokeAction = 19,
    PackageInstall = 20,
    PackageUpgrade = 21,
    PackageRemove = 22,
    PackageListFields = 24,
    ListDisplayableEulas = 25,
    ComplexSolverTransaction = 26,
};

enum class WelviLinRequestCompletedOption : uint32_t
{
    SolverProblemsArraySize = 14,
    SolverProblemsArray = 15,
    RecommendedPackagesArraySize = 16,
    RecommendedPackagesArray = 17,
    SuggestedPackagesArraySize = 18,
    SuggestedPackagesArray = 19,
    RebootNeeded = 20,
    ForwardIncompatibility = 21,
};

enum class WelviLinSolverTransaction : uint32_t
{
    Install = 1,
    Remove = 2,
    Upgrade = 4,
    Downgrade = 5,
};

// Transaction flags, as in src/WelviLinTransactionFlag.cs.
const uint64_t Simulate = 1 << 7;
const uint64_t AcceptLicenses = 1 << 12;

// Solver solutions, as in src/WelviLinSolverSolution.cs.
const uint32_t JobInstall = 16;

// Plugin actions, as in src/WelviLinPluginAction.cs.
const uint64_t LaunchExecutable = 1;

enum class WelviLinActionType : uint32_t
{
    TransactionProgress = 1,
    SolverTransactionStepBegin = 2,
    SolverTransactionStepEnd = 3,
    ResolvingDependencies = 4,
    Installing = 5,
    Removing = 6,
    Activating = 10,
    Updating = 14,
    ReadingRepositoryMetadata = 17,
    GettingEulaDisplayInfo = 20,
};

enum class WelviLinWarningType : uint32_t
{
    GeneralWarning = 0,
    ProxyAuthenticationRequired = 1,
};

typedef void (*welvilin_oncallback_completed_t)(uint32_t requestHandle, WelviLinRequestType requestType, WelviLinResult result, void* userData);
typedef WelviLinResult (*welvilin_oncallback_data_t)(uint32_t requestHandle, WelviLinRequestType requestType, const void* data, uint32_t dataLen, void* userData);
typedef WelviLinResult (*welvilin_oncallback_progress_t)(uint32_t requestHandle, WelviLinRequestType requestType, WelviLinActionType actionCode, double percentageComplete, const char16_t* arg1, const char16_t* arg2, void* userData);
typedef int32_t (*welvilin_oncallback_warning_w_t)(uint32_t requestHandle, WelviLinRequestType requestType, WelviLinWarningType warningType, const void* warning, size_t warningCount, void* userData);

// The records handed to C#, field by field as the private structs of the classes that read them.
struct WELVILIN_CONFIG_INFO
{
    const char16_t* KeyName;
    const char16_t* Value;
};

struct WELVILIN_REPO_INFO
{
    const char16_t* Name;
    int32_t Enabled;
    int32_t Configurable;
    const char16_t* Uri;
    size_t AttributesLength;
    const char16_t** AttributeNames;
    const char16_t** AttributeValues;
};

struct WELVILIN_PACKAGE_INFO
{
    const char16_t* PackageName;
    const char16_t* Source;
    const char16_t* Version;
    const char16_t* Section;
    int32_t Priority;
    const char16_t* Architecture;
    int32_t Essential;
    size_t DependsLength;
    const char16_t** Depends;
    size_t PreDependsLength;
    const char16_t** PreDepends;
    size_t RecommendsLength;
    const char16_t** Recommends;
    size_t SuggestsLength;
    const char16_t** Suggests;
    size_t BreaksLength;
    const char16_t** Breaks;
    size_t ConflictsLength;
    const char16_t** Conflicts;
    size_t ProvidesLength;
    const char16_t** Provides;
    size_t ReplacesLength;
    const char16_t** Replaces;
    size_t EnhancesLength;
    const char16_t** Enhances;
    int32_t InstalledSize;
    const char16_t* Maintainer;
    const char16_t* Description;
    const char16_t* Homepage;
    int32_t Size;
    const char16_t* Filename;
    int32_t Plugin;
    const char16_t* RepositoryName;
    size_t AttributesLength;
    const char16_t** AttributeNames;
    const char16_t** AttributeValues;
};

struct WELVILIN_SOLVER_OPERATION_INFO
{
    WelviLinSolverTransaction SolverTransactionType;
    WELVILIN_PACKAGE_INFO* SourcePackageInfo;
    WELVILIN_PACKAGE_INFO* TargetPackageInfo;
};

struct WELVILIN_SOLVER_SOLUTION_INFO
{
    uint32_t SolverSolution;
    size_t SolutionIndex;
    WELVILIN_PACKAGE_INFO* PackageInfo;
    WELVILIN_PACKAGE_INFO* ReplacementPackageInfo;
    const char16_t* RelationDependencyName;
    const char16_t* RelationDependencyVersion;
    const char16_t* RelationDependencyOperation;
};

struct WELVILIN_SOLVER_PROBLEM_INFO
{
    WelviLinResult Result;
    WELVILIN_PACKAGE_INFO* SourcePackageInfo;
    WELVILIN_PACKAGE_INFO* TargetPackageInfo;
    const char16_t* RelationDependencyName;
    const char16_t* RelationDependencyVersion;
    const char16_t* RelationDependencyOperation;
    size_t SolutionInfoArrayLength;
    WELVILIN_SOLVER_SOLUTION_INFO* SolutionInfoArray;
};

struct WELVILIN_EULA_INFO
{
    WELVILIN_PACKAGE_INFO* EulaPackageInfo;
    const char16_t* EulaFilePath;
    const char* EulaContentType;
    size_t PackagesArrayLength;
    WELVILIN_PACKAGE_INFO* PackagesArray;
};

struct WELVILIN_GENERAL_WARNING_INFO
{
    WelviLinResult code;
    const char16_t* fileName;
    int64_t lineNumber;
    size_t paramsLength;
    const char16_t** parameters;
};

struct WELVILIN_PROXY_AUTHENTICATION_REQUIRED_INFO_W
{
    const char16_t* remoteUrl;
    const char16_t* proxyUrl;
};

struct WELVILIN_EXCEPTION_INFO
{
    int32_t Result;
    const char16_t* File;
    int32_t Line;
    size_t ParamsLength;
    const char16_t** Params;
    size_t ChainedExceptionsLength;
    WELVILIN_EXCEPTION_INFO* ChainedExceptions;
};

// ---------------------------------------------------------------------------------------------
// Text helpers

std::u16string ToUtf16(const std::string& text)
{
    std::u16string result;
    for (size_t i = 0; i < text.size();)
    {
        unsigned char lead = text[i];
        int extra = lead < 0x80 ? 0 : lead < 0xE0 ? 1 : lead < 0xF0 ? 2 : 3;
        uint32_t code = extra == 0 ? lead : extra == 1 ? (lead & 0x1F) : extra == 2 ? (lead & 0x0F) : (lead & 0x07);
        for (int k = 1; k <= extra && i + k < text.size(); k++)
        {
            code = (code << 6) | (static_cast<unsigned char>(text[i + k]) & 0x3F);
        }
        i += extra + 1;
        if (code >= 0x10000)
        {
            code -= 0x10000;
            result += static_cast<char16_t>(0xD800 + (code >> 10));
            result += static_cast<char16_t>(0xDC00 + (code & 0x3FF));
        }
        else
        {
            result += static_cast<char16_t>(code);
        }
    }
    return result;
}

std::string ToUtf8(const char16_t* text)
{
    std::string result;
    for (size_t i = 0; text != nullptr && text[i] != 0; i++)
    {
        uint32_t code = text[i];
        if (code >= 0xD800 && code < 0xDC00 && text[i + 1] >= 0xDC00 && text[i + 1] < 0xE000)
        {
            code = 0x10000 + ((code - 0xD800) << 10) + (text[++i] - 0xDC00);
        }
        if (code < 0x80)
        {
            result += static_cast<char>(code);
        }
        else if (code < 0x800)
        {
            result += static_cast<char>(0xC0 | (code >> 6));
            result += static_cast<char>(0x80 | (code & 0x3F));
        }
        else if (code < 0x10000)
        {
            result += static_cast<char>(0xE0 | (code >> 12));
            result += static_cast<char>(0x80 | ((code >> 6) & 0x3F));
            result += static_cast<char>(0x80 | (code & 0x3F));
        }
        else
        {
            result += static_cast<char>(0xF0 | (code >> 18));
            result += static_cast<char>(0x80 | ((code >> 12) & 0x3F));
            result += static_cast<char>(0x80 | ((code >> 6) & 0x3F));
            result += static_cast<char>(0x80 | (code & 0x3F));
        }
    }
    return result;
}

std::string Trim(const std::string& text)
{
    size_t first = text.find_first_not_of(" \t\r\n");
    size_t last = text.find_last_not_of(" \t\r\n");
    return first == std::string::npos ? std::string() : text.substr(first, last - first + 1);
}

// ---------------------------------------------------------------------------------------------
// Versions: Debian ordering

int CharacterOrder(char c)
{
    if (c >= 'A' && c <= 'Z') return c;
    if (c >= 'a' && c <= 'z') return c;
    if (c == '~') return -1;
    if (c == 0) return 0;
    return static_cast<unsigned char>(c) + 256;
}

bool IsDigit(char c)
{
    return c >= '0' && c <= '9';
}

// Compares alternating runs of non-digits (by CharacterOrder) and digits (by value).
int ComparePart(const std::string& left, const std::string& right)
{
    size_t i = 0;
    size_t j = 0;
    while (i < left.size() || j < right.size())
    {
        while ((i < left.size() && !IsDigit(left[i])) || (j < right.size() && !IsDigit(right[j])))
        {
            int a = CharacterOrder(i < left.size() ? left[i] : 0);
            int b = CharacterOrder(j < right.size() ? right[j] : 0);
            if (a != b)
            {
                return a < b ? -1 : 1;
            }
            i++;
            j++;
        }
        while (i < left.size() && left[i] == '0') i++;
        while (j < right.size() && right[j] == '0') j++;
        int firstDifference = 0;
        while (i < left.size() && IsDigit(left[i]) && j < right.size() && IsDigit(right[j]))
        {
            if (firstDifference == 0)
            {
                firstDifference = left[i] - right[j];
            }
            i++;
            j++;
        }
        if (i < left.size() && IsDigit(left[i])) return 1;
        if (j < right.size() && IsDigit(right[j])) return -1;
        if (firstDifference != 0) return firstDifference < 0 ? -1 : 1;
    }
    return 0;
}

// Splits [epoch:]upstream[-revision] and compares the three parts in turn.
int CompareVersions(const std::string& left, const std::string& right)
{
    auto split = [](const std::string& version, long& epoch, std::string& upstream, std::string& revision)
    {
        size_t colon = version.find(':');
        epoch = colon == std::string::npos ? 0 : std::atol(version.substr(0, colon).c_str());
        upstream = colon == std::string::npos ? version : version.substr(colon + 1);
        size_t dash = upstream.rfind('-');
        revision = dash == std::string::npos ? std::string() : upstream.substr(dash + 1);
        upstream = upstream.substr(0, dash);
    };
    long leftEpoch, rightEpoch;
    std::string leftUpstream, rightUpstream, leftRevision, rightRevision;
    split(left, leftEpoch, leftUpstream, leftRevision);
    split(right, rightEpoch, rightUpstream, rightRevision);
    if (leftEpoch != rightEpoch)
    {
        return leftEpoch < rightEpoch ? -1 : 1;
    }
    int upstream = ComparePart(leftUpstream, rightUpstream);
    return upstream != 0 ? upstream : ComparePart(leftRevision, rightRevision);
}

// Operators as WelviLinCompareOperatorType: 1 <, 2 <=, 3 =, 4 !=, 5 >=, 6 >.
bool Satisfies(int comparison, uint32_t compareOperator)
{
    switch (compareOperator)
    {
        case 1: return comparison < 0;
        case 2: return comparison <= 0;
        case 3: return comparison == 0;
        case 4: return comparison != 0;
        case 5: return comparison >= 0;
        default: return comparison > 0;
    }
}

// Ordered name/value pairs: configuration keys, feed attributes and package fields.
typedef std::vector<std::pair<std::string, std::string>> Fields;

const std::string* Find(const Fields& fields, const std::string& name)
{
    for (const auto& field : fields)
    {
        if (field.first == name)
        {
            return &field.second;
        }
    }
    return nullptr;
}

std::string Get(const Fields& fields, const std::string& name)
{
    const std::string* value = Find(fields, name);
    return value != nullptr ? *value : std::string();
}

std::string Lower(std::string text)
{
    for (char& c : text)
    {
        c = static_cast<char>(std::tolower(static_cast<unsigned char>(c)));
    }
    return text;
}

// Splits at commas and trims each part; empty parts are left out.
std::vector<std::string> SplitList(const std::string& text, char separator = ',')
{
    std::vector<std::string> parts;
    std::stringstream stream(text);
    std::string part;
    while (std::getline(stream, part, separator))
    {
        part = Trim(part);
        if (!part.empty())
        {
            parts.push_back(part);
        }
    }
    return parts;
}

void Set(Fields& fields, const std::string& name, const std::string& value)
{
    for (auto& field : fields)
    {
        if (field.first == name)
        {
            field.second = value;
            return;
        }
    }
    fields.emplace_back(name, value);
}

// Keeps the memory of the records handed to C# alive for as long as the records are valid.
class Arena
{
public:
    template <class T>
    T* Keep(T value)
    {
        auto item = std::make_shared<T>(std::move(value));
        items.push_back(item);
        return item.get();
    }

    const char16_t* String(const std::string& text)
    {
        return Keep(ToUtf16(text))->c_str();
    }

    const char16_t** Strings(const std::vector<std::string>& texts)
    {
        auto* pointers = Keep(std::vector<const char16_t*>());
        for (const auto& text : texts)
        {
            pointers->push_back(String(text));
        }
        return pointers->data();
    }

private:
    std::vector<std::shared_ptr<void>> items;
};

// ---------------------------------------------------------------------------------------------
// Packages: stanzas of "Field: value" lines

struct Package
{
    Fields fields;
    std::string repository;

    std::string Name() const { return Get(fields, "Package"); }
    std::string Version() const { return Get(fields, "Version"); }
};

// Reads stanzas. A line that is neither a field, a continuation nor blank is handed to
// onBadLine with its number; parsing stops when onBadLine answers false.
template <class BadLine>
bool ParseStanzas(std::istream& in, std::vector<Package>& packages, BadLine onBadLine)
{
    Package current;
    std::string line;
    std::string lastField;
    for (long number = 1; std::getline(in, line); number++)
    {
        if (!line.empty() && line.back() == '\r')
        {
            line.pop_back();
        }
        size_t colon = line.find(':');
        if (Trim(line).empty())
        {
            if (!current.fields.empty())
            {
                packages.push_back(current);
            }
            current = Package();
            lastField.clear();
        }
        else if ((line[0] == ' ' || line[0] == '\t') && !lastField.empty())
        {
            std::string value = Get(current.fields, lastField) + "\n" + Trim(line);
            Set(current.fields, lastField, value);
        }
        else if (colon != std::string::npos && line[0] != ' ' && line[0] != '\t')
        {
            lastField = Trim(line.substr(0, colon));
            Set(current.fields, lastField, Trim(line.substr(colon + 1)));
        }
        else if (!onBadLine(number, line))
        {
            return false;
        }
    }
    if (!current.fields.empty())
    {
        packages.push_back(current);
    }
    return true;
}

void WriteStanzas(std::ostream& out, const std::vector<Package>& packages)
{
    for (const auto& package : packages)
    {
        for (const auto& field : package.fields)
        {
            std::string value = field.second;
            for (size_t at = value.find('\n'); at != std::string::npos; at = value.find('\n', at + 2))
            {
                value.insert(at + 1, " ");
            }
            out << field.first << ": " << value << '\n';
        }
        out << '\n';
    }
}

int PriorityNumber(const std::string& priority)
{
    const char* names[] = {"essential", "required", "important", "standard", "optional", "extra"};
    for (int i = 0; i < 6; i++)
    {
        if (Lower(priority) == names[i]) return i + 1;
    }
    return 0;
}

int PluginNumber(const std::string& plugin)
{
    const char* names[] = {"file", "wininst", "opkg", "simple", "eula"};
    for (int i = 0; i < 5; i++)
    {
        if (plugin == names[i]) return i + 1;
    }
    return 0;
}

// Fills a package record from a stanza; every field without a member becomes an attribute.
void FillPackageInfo(Arena& arena, const Package& package, WELVILIN_PACKAGE_INFO& info)
{
    auto text = [&](const char* name) -> const char16_t*
    {
        const std::string* value = Find(package.fields, name);
        return value != nullptr ? arena.String(*value) : nullptr;
    };
    auto list = [&](const char* name, size_t& length, const char16_t**& items)
    {
        std::vector<std::string> parts = SplitList(Get(package.fields, name));
        length = parts.size();
        items = arena.Strings(parts);
    };
    info = WELVILIN_PACKAGE_INFO();
    info.PackageName = text("Package");
    info.Source = text("Source");
    info.Version = text("Version");
    info.Section = text("Section");
    info.Priority = PriorityNumber(Get(package.fields, "Priority"));
    info.Architecture = text("Architecture");
    info.Essential = Lower(Get(package.fields, "Essential")) == "yes" ? 1 : 0;
    list("Depends", info.DependsLength, info.Depends);
    list("Pre-Depends", info.PreDependsLength, info.PreDepends);
    list("Recommends", info.RecommendsLength, info.Recommends);
    list("Suggests", info.SuggestsLength, info.Suggests);
    list("Breaks", info.BreaksLength, info.Breaks);
    list("Conflicts", info.ConflictsLength, info.Conflicts);
    list("Provides", info.ProvidesLength, info.Provides);
    list("Replaces", info.ReplacesLength, info.Replaces);
    list("Enhances", info.EnhancesLength, info.Enhances);
    info.InstalledSize = std::atoi(Get(package.fields, "Installed-Size").c_str());
    info.Maintainer = text("Maintainer");
    info.Description = text("Description");
    info.Homepage = text("Homepage");
    info.Size = std::atoi(Get(package.fields, "Size").c_str());
    info.Filename = text("Filename");
    info.Plugin = PluginNumber(Get(package.fields, "Plugin"));
    info.RepositoryName = package.repository.empty() ? nullptr : arena.String(package.repository);

    const std::vector<std::string> members = {"Package", "Source", "Version", "Section", "Priority",
        "Architecture", "Essential", "Depends", "Pre-Depends", "Recommends", "Suggests", "Breaks",
        "Conflicts", "Provides", "Replaces", "Enhances", "Installed-Size", "Maintainer",
        "Description", "Homepage", "Size", "Filename", "Plugin", "RepositoryName"};
    std::vector<std::string> names;
    std::vector<std::string> values;
    for (const auto& field : package.fields)
    {
        bool member = false;
        for (const auto& name : members)
        {
            member = member || name == field.first;
        }
        if (!member)
        {
            names.push_back(field.first);
            values.push_back(field.second);
        }
    }
    info.AttributesLength = names.size();
    info.AttributeNames = arena.Strings(names);
    info.AttributeValues = arena.Strings(values);
}

WELVILIN_PACKAGE_INFO* PackageRecord(Arena& arena, const Package& package)
{
    WELVILIN_PACKAGE_INFO* info = arena.Keep(WELVILIN_PACKAGE_INFO());
    FillPackageInfo(arena, package, *info);
    return info;
}

// ---------------------------------------------------------------------------------------------
// Session: the configuration file and what was loaded from it

struct Feed
{
    std::string name;
    std::string uri;
    bool enabled = true;
    bool configurable = true;
    Fields attributes;
    bool updated = false;
    std::vector<Package> packages;
};

struct Session
{
    bool initialized = false;
    std::string configPath;
    Fields config;
    std::vector<Feed> feeds;
    std::vector<Package> installed;

    std::string InstalledPath() const { return configPath + ".installed"; }

    // The packages of the enabled, updated feeds.
    std::vector<Package> Available() const
    {
        std::vector<Package> packages;
        for (const auto& feed : feeds)
        {
            if (feed.enabled && feed.updated)
            {
                packages.insert(packages.end(), feed.packages.begin(), feed.packages.end());
            }
        }
        return packages;
    }

    Feed* FindFeed(const std::string& name)
    {
        for (auto& feed : feeds)
        {
            if (feed.name == name)
            {
                return &feed;
            }
        }
        return nullptr;
    }
};

bool LoadConfiguration(Session& session)
{
    std::ifstream in(session.configPath);
    if (!in)
    {
        return false;
    }
    std::string line;
    std::string section;
    while (std::getline(in, line))
    {
        line = Trim(line);
        if (line.size() > 1 && line.front() == '[' && line.back() == ']')
        {
            section = Trim(line.substr(1, line.size() - 2));
            if (section.compare(0, 5, "feed ") == 0)
            {
                session.feeds.push_back(Feed());
                session.feeds.back().name = Trim(section.substr(5));
            }
            continue;
        }
        size_t equals = line.find('=');
        if (equals == std::string::npos)
        {
            continue;
        }
        std::string key = Trim(line.substr(0, equals));
        std::string value = Trim(line.substr(equals + 1));
        if (section == "config")
        {
            Set(session.config, key, value);
        }
        else if (section.compare(0, 5, "feed ") == 0)
        {
            Feed& feed = session.feeds.back();
            if (key == "uri") feed.uri = value;
            else if (key == "enabled") feed.enabled = value == "true";
            else if (key == "configurable") feed.configurable = value == "true";
            else Set(feed.attributes, key, value);
        }
    }
    return true;
}

void SaveConfiguration(const Session& session)
{
    std::ofstream out(session.configPath, std::ios::trunc);
    out << "[config]\n";
    for (const auto& key : session.config)
    {
        out << key.first << '=' << key.second << '\n';
    }
    for (const auto& feed : session.feeds)
    {
        out << "\n[feed " << feed.name << "]\nuri=" << feed.uri
            << "\nenabled=" << (feed.enabled ? "true" : "false")
            << "\nconfigurable=" << (feed.configurable ? "true" : "false") << '\n';
        for (const auto& attribute : feed.attributes)
        {
            out << attribute.first << '=' << attribute.second << '\n';
        }
    }
}

// Installed packages are kept as stanzas, each with a RepositoryName field naming its feed.
void LoadInstalled(Session& session)
{
    std::ifstream in(session.InstalledPath());
    ParseStanzas(in, session.installed, [](long, const std::string&) { return true; });
    for (auto& package : session.installed)
    {
        package.repository = Get(package.fields, "RepositoryName");
    }
}

void SaveInstalled(const Session& session)
{
    std::ofstream out(session.InstalledPath(), std::ios::trunc);
    WriteStanzas(out, session.installed);
}

// The folder of a feed uri: a plain path or a file:// URI.
std::string FeedFolder(const std::string& uri)
{
    return uri.compare(0, 7, "file://") == 0 ? uri.substr(7) : uri;
}

// ---------------------------------------------------------------------------------------------
// Requests

struct Option
{
    uint64_t number = 0;
    std::string text;
    std::vector<std::string> list;
    void* pointer = nullptr;
};

// What a performed request leaves behind: its error info and its completed options.
struct Results
{
    Arena arena;
    WELVILIN_EXCEPTION_INFO* errorInfo = nullptr;
    WELVILIN_SOLVER_PROBLEM_INFO* problems = nullptr;
    size_t problemCount = 0;
    std::vector<WELVILIN_PACKAGE_INFO*> recommended;
    std::vector<WELVILIN_PACKAGE_INFO*> suggested;
    bool rebootNeeded = false;
    bool forwardIncompatibility = false;
};

struct Request
{
    std::map<WelviLinRequestOption, Option> options;
    bool running = false;
    bool resultsReady = false;
    bool completed = false;
    std::atomic<bool> cancelled{false};
    WelviLinResult result = WelviLinResult::Success;
    std::unique_ptr<Results> results;
    std::condition_variable finished;
};

std::mutex g_mutex;
Session g_session;
std::map<uint32_t, std::shared_ptr<Request>> g_requests;
uint32_t g_nextHandle = 1;

std::shared_ptr<Request> FindRequest(uint32_t handle)
{
    auto found = g_requests.find(handle);
    return found == g_requests.end() ? nullptr : found->second;
}

// One perform of a request: a copy of its options, taken when it starts, and its results.
class Work
{
public:
    Work(uint32_t handle, WelviLinRequestType type, std::shared_ptr<Request> request)
        : handle(handle), type(type), request(request), options(request->options), results(new Results())
    {
        onData = reinterpret_cast<welvilin_oncallback_data_t>(Pointer(WelviLinRequestOption::OnCallbackData));
        onProgress = reinterpret_cast<welvilin_oncallback_progress_t>(Pointer(WelviLinRequestOption::OnCallbackProgress));
        onWarning = reinterpret_cast<welvilin_oncallback_warning_w_t>(Pointer(WelviLinRequestOption::OnCallbackWarning));
        onCompleted = reinterpret_cast<welvilin_oncallback_completed_t>(Pointer(WelviLinRequestOption::OnCallbackCompleted));
        userData = Pointer(WelviLinRequestOption::UserData);
    }

    const uint32_t handle;
    const WelviLinRequestType type;
    const std::shared_ptr<Request> request;
    std::map<WelviLinRequestOption, Option> options;
    std::unique_ptr<Results> results;

    std::string Text(WelviLinRequestOption option) const
    {
        auto found = options.find(option);
        return found == options.end() ? std::string() : found->second.text;
    }

    std::vector<std::string> List(WelviLinRequestOption option) const
    {
        auto found = options.find(option);
        return found == options.end() ? std::vector<std::string>() : found->second.list;
    }

    uint64_t Number(WelviLinRequestOption option) const
    {
        auto found = options.find(option);
        return found == options.end() ? 0 : found->second.number;
    }

    bool Cancelled() const
    {
        return request->cancelled;
    }

    void Progress(WelviLinActionType action, double percent, const std::string& arg1 = std::string(), const std::string& arg2 = std::string())
    {
        if (onProgress != nullptr)
        {
            std::u16string first = ToUtf16(arg1);
            std::u16string second = ToUtf16(arg2);
            onProgress(handle, type, action, percent, arg1.empty() ? nullptr : first.c_str(), arg2.empty() ? nullptr : second.c_str(), userData);
        }
    }

    WelviLinResult Data(const void* data, uint32_t dataLength)
    {
        return onData == nullptr ? WelviLinResult::Success : onData(handle, type, data, dataLength, userData);
    }

    // Raises a warning; false when the handler refused it, which ends the request.
    bool Warn(WelviLinWarningType warningType, const void* warning)
    {
        return onWarning == nullptr || onWarning(handle, type, warningType, warning, 1, userData) != 0;
    }

    void Completed(WelviLinResult result)
    {
        if (onCompleted != nullptr)
        {
            onCompleted(handle, type, result, userData);
        }
    }

    // Records why the request failed and answers the code, so a work step can return Fail(...).
    WelviLinResult Fail(WelviLinResult code, const std::vector<std::string>& parameters,
                        const std::string& file = __builtin_FILE(), int line = __builtin_LINE())
    {
        Arena& arena = results->arena;
        results->errorInfo = arena.Keep(WELVILIN_EXCEPTION_INFO());
        results->errorInfo->Result = static_cast<int32_t>(code);
        results->errorInfo->File = arena.String(file);
        results->errorInfo->Line = line;
        results->errorInfo->ParamsLength = parameters.size();
        results->errorInfo->Params = arena.Strings(parameters);
        return code;
    }

private:
    void* Pointer(WelviLinRequestOption option) const
    {
        auto found = options.find(option);
        return found == options.end() ? nullptr : found->second.pointer;
    }

    welvilin_oncallback_data_t onData;
    welvilin_oncallback_progress_t onProgress;
    welvilin_oncallback_warning_w_t onWarning;
    welvilin_oncallback_completed_t onCompleted;
    void* userData;
};

// ---------------------------------------------------------------------------------------------
// Request types

WelviLinResult ConfigurationGet(Work& work)
{
    Fields keys;
    {
        std::lock_guard<std::mutex> lock(g_mutex);
        keys = g_session.config;
    }
    for (const auto& key : keys)
    {
        if (work.Cancelled())
        {
            return WelviLinResult::UserCancelledRequest;
        }
        std::u16string name = ToUtf16(key.first);
        std::u16string value = ToUtf16(key.second);
        WELVILIN_CONFIG_INFO info = {name.c_str(), value.c_str()};
        WelviLinResult result = work.Data(&info, sizeof(info));
        if (result != WelviLinResult::Success)
        {
            return result;
        }
    }
    return WelviLinResult::Success;
}

WelviLinResult ConfigurationSet(Work& work)
{
    std::string name = work.Text(WelviLinRequestOption::ConfigurationAttributeName);
    if (name.empty())
    {
        return work.Fail(WelviLinResult::EmptyConfigAttributeName, {});
    }
    std::lock_guard<std::mutex> lock(g_mutex);
    Set(g_session.config, name, work.Text(WelviLinRequestOption::ConfigurationAttributeValue));
    SaveConfiguration(g_session);
    return WelviLinResult::Success;
}

// Reads a file of stanzas, raising a general warning for each bad line; a refused warning
// fails the request at that line of the file.
WelviLinResult ReadStanzaFile(Work& work, const std::string& path, std::istream& in, std::vector<Package>& packages)
{
    WelviLinResult result = WelviLinResult::Success;
    ParseStanzas(in, packages, [&](long number, const std::string& line)
    {
        Arena arena;
        WELVILIN_GENERAL_WARNING_INFO warning = {WelviLinResult::MissingAttributeColonSeparator, arena.String(path), number, 1, arena.Strings({line})};
        if (work.Warn(WelviLinWarningType::GeneralWarning, &warning))
        {
            return true;
        }
        result = work.Fail(WelviLinResult::MissingAttributeColonSeparator, {line}, path, number);
        return false;
    });
    return result;
}

// Hands one package record per package to the data callback.
WelviLinResult SendPackages(Work& work, const std::vector<Package>& packages)
{
    for (const auto& package : packages)
    {
        if (work.Cancelled())
        {
            return WelviLinResult::UserCancelledRequest;
        }
        Arena arena;
        WELVILIN_PACKAGE_INFO info;
        FillPackageInfo(arena, package, info);
        WelviLinResult result = work.Data(&info, sizeof(info));
        if (result != WelviLinResult::Success)
        {
            return result;
        }
    }
    return WelviLinResult::Success;
}

WelviLinResult RepositoryAdd(Work& work)
{
    std::string uri = work.Text(WelviLinRequestOption::RepositoryUri);
    std::string name = work.Text(WelviLinRequestOption::RepositoryName);
    if (name.empty())
    {
        return work.Fail(WelviLinResult::EmptyRepositoryName, {});
    }
    if (uri.empty())
    {
        return work.Fail(WelviLinResult::EmptyRepositoryUri, {name});
    }
    std::lock_guard<std::mutex> lock(g_mutex);
    for (const auto& feed : g_session.feeds)
    {
        if (feed.name == name)
        {
            return work.Fail(WelviLinResult::RepositoryNameAlreadyTaken, {name});
        }
        if (feed.uri == uri)
        {
            return work.Fail(WelviLinResult::RepositoryUriAlreadyTaken, {uri});
        }
    }
    g_session.feeds.push_back(Feed());
    g_session.feeds.back().name = name;
    g_session.feeds.back().uri = uri;
    SaveConfiguration(g_session);
    return WelviLinResult::Success;
}

// Finds the feed that an edit or a removal changes (call with the lock held).
WelviLinResult FindConfigurableFeed(Work& work, Feed*& feed)
{
    std::string name = work.Text(WelviLinRequestOption::RepositoryName);
    feed = g_session.FindFeed(name);
    if (feed == nullptr)
    {
        return work.Fail(WelviLinResult::RepositoryDoesNotExist, {name});
    }
    return feed->configurable ? WelviLinResult::Success : work.Fail(WelviLinResult::SettingNotConfigurable, {name});
}

WelviLinResult RepositoryEdit(Work& work)
{
    std::lock_guard<std::mutex> lock(g_mutex);
    Feed* feed = nullptr;
    WelviLinResult result = FindConfigurableFeed(work, feed);
    if (result != WelviLinResult::Success)
    {
        return result;
    }
    std::string attribute = work.Text(WelviLinRequestOption::ConfigurationAttributeName);
    std::string value = work.Text(WelviLinRequestOption::ConfigurationAttributeValue);
    std::string flag = Lower(value);
    if (attribute == "Enabled")
    {
        if (flag != "true" && flag != "yes" && flag != "1" && flag != "false" && flag != "no" && flag != "0")
        {
            return work.Fail(WelviLinResult::AttributeValueNotValidBoolean, {value});
        }
        feed->enabled = flag == "true" || flag == "yes" || flag == "1";
    }
    else if (attribute == "Uri")
    {
        if (value.empty())
        {
            return work.Fail(WelviLinResult::EmptyRepositoryUri, {feed->name});
        }
        feed->uri = value;
    }
    else
    {
        Set(feed->attributes, attribute, value);
    }
    SaveConfiguration(g_session);
    return WelviLinResult::Success;
}

WelviLinResult RepositoryRemove(Work& work)
{
    std::lock_guard<std::mutex> lock(g_mutex);
    Feed* feed = nullptr;
    WelviLinResult result = FindConfigurableFeed(work, feed);
    if (result != WelviLinResult::Success)
    {
        return result;
    }
    g_session.feeds.erase(g_session.feeds.begin() + (feed - g_session.feeds.data()));
    SaveConfiguration(g_session);
    return WelviLinResult::Success;
}

WelviLinResult RepositoryList(Work& work)
{
    std::vector<Feed> feeds;
    {
        std::lock_guard<std::mutex> lock(g_mutex);
        feeds = g_session.feeds;
    }
    for (const auto& feed : feeds)
    {
        if (work.Cancelled())
        {
            return WelviLinResult::UserCancelledRequest;
        }
        Arena arena;
        std::vector<std::string> names;
        std::vector<std::string> values;
        for (const auto& attribute : feed.attributes)
        {
            names.push_back(attribute.first);
            values.push_back(attribute.second);
        }
        WELVILIN_REPO_INFO info = {arena.String(feed.name), feed.enabled, feed.configurable, arena.String(feed.uri),
                                   names.size(), arena.Strings(names), arena.Strings(values)};
        WelviLinResult result = work.Data(&info, sizeof(info));
        if (result != WelviLinResult::Success)
        {
            return result;
        }
    }
    return WelviLinResult::Success;
}

// Reads a feed's Packages file into the pool.
WelviLinResult RepositoryUpdate(Work& work)
{
    std::string name = work.Text(WelviLinRequestOption::RepositoryName);
    std::string uri;
    std::string proxy;
    {
        std::lock_guard<std::mutex> lock(g_mutex);
        Feed* feed = g_session.FindFeed(name);
        if (feed == nullptr)
        {
            return work.Fail(WelviLinResult::RepositoryDoesNotExist, {name});
        }
        uri = feed->uri;
        proxy = Get(g_session.config, "proxy.server");
    }
    work.Progress(WelviLinActionType::Updating, 0, name);
    if (!proxy.empty())
    {
        Arena arena;
        WELVILIN_PROXY_AUTHENTICATION_REQUIRED_INFO_W warning = {arena.String(uri), arena.String(proxy)};
        if (!work.Warn(WelviLinWarningType::ProxyAuthenticationRequired, &warning))
        {
            return work.Fail(WelviLinResult::ProxyAuthenticationRequired, {uri, proxy});
        }
    }
    if (uri.compare(0, 7, "http://") == 0 || uri.compare(0, 8, "https://") == 0)
    {
        return work.Fail(WelviLinResult::CouldNotDownloadRepository, {uri});
    }
    if (work.Cancelled())
    {
        return WelviLinResult::UserCancelledRequest;
    }
    std::string path = FeedFolder(uri) + "/Packages";
    work.Progress(WelviLinActionType::ReadingRepositoryMetadata, 0, path);
    std::ifstream in(path);
    if (!in)
    {
        return work.Fail(WelviLinResult::CannotLoadRepository, {path});
    }
    std::vector<Package> packages;
    WelviLinResult result = ReadStanzaFile(work, path, in, packages);
    if (result != WelviLinResult::Success)
    {
        return result;
    }
    for (auto& package : packages)
    {
        package.repository = name;
    }
    std::lock_guard<std::mutex> lock(g_mutex);
    Feed* feed = g_session.FindFeed(name);
    if (feed != nullptr)
    {
        feed->packages = packages;
        feed->updated = true;
    }
    return WelviLinResult::Success;
}

WelviLinResult ListAvailablePackages(Work& work)
{
    std::vector<Package> packages;
    {
        std::lock_guard<std::mutex> lock(g_mutex);
        packages = g_session.Available();
    }
    return SendPackages(work, packages);
}

WelviLinResult ListFields(Work& work)
{
    std::string path = work.Text(WelviLinRequestOption::PackagePath);
    if (path.empty())
    {
        return work.Fail(WelviLinResult::PackagePathCannotBeEmpty, {});
    }
    std::ifstream in(path);
    if (!in)
    {
        return work.Fail(WelviLinResult::InvalidPath, {path});
    }
    std::vector<Package> packages;
    WelviLinResult result = ReadStanzaFile(work, path, in, packages);
    return result != WelviLinResult::Success ? result : SendPackages(work, packages);
}

// ---------------------------------------------------------------------------------------------
// Solver: which packages a transaction installs, upgrades, downgrades and removes

// One relation of a Depends entry, "name (op version)", or a requested "name=version".
struct Relation
{
    std::string name;
    std::string op;
    std::string version;
};

Relation ParseRelation(const std::string& text)
{
    Relation relation;
    size_t open = text.find('(');
    size_t equals = text.find('=');
    if (open == std::string::npos && equals != std::string::npos)
    {
        return {Trim(text.substr(0, equals)), "=", Trim(text.substr(equals + 1))};
    }
    relation.name = Trim(text.substr(0, open));
    if (open != std::string::npos)
    {
        std::string inner = Trim(text.substr(open + 1, text.find(')', open) - open - 1));
        size_t start = inner.find_first_not_of("<>=");
        relation.op = inner.substr(0, start);
        relation.version = start == std::string::npos ? std::string() : Trim(inner.substr(start));
    }
    return relation;
}

bool Allows(const Relation& relation, const Package& package)
{
    if (package.Name() != relation.name)
    {
        return false;
    }
    if (relation.op.empty())
    {
        return true;
    }
    const std::string& op = relation.op;
    uint32_t compareOperator = op == "<<" ? 1 : op == "<=" || op == "<" ? 2 : op == "=" ? 3 : op == ">=" || op == ">" ? 5 : 6;
    return Satisfies(CompareVersions(package.Version(), relation.version), compareOperator);
}

struct Operation
{
    WelviLinSolverTransaction type;
    Package source;
    Package target;
};

struct Problem
{
    WelviLinResult code;
    Relation relation;
    std::vector<Package> dependent;
    std::string requested;
    std::vector<Package> requestedPackage;
};

class Solver
{
public:
    Solver(const std::vector<Package>& available, const std::vector<Package>& installed)
        : available(available), installed(installed)
    {
    }

    std::vector<Operation> operations;
    std::vector<Problem> problems;
    std::vector<Package> chosen;

    // Takes the newest available version, then each Depends entry that is not met.
    void Install(const std::string& spec)
    {
        Relation wanted = ParseRelation(spec);
        const Package* package = Newest(wanted);
        if (package == nullptr)
        {
            problems.push_back({WelviLinResult::SolverProblemJobUnknownPackage, wanted, {}, wanted.name, {}});
            return;
        }
        Choose(*package, *package);
    }

    // Takes the newest greater version of an installed package.
    void Upgrade(const std::string& spec)
    {
        Relation wanted = ParseRelation(spec);
        const Package* current = Installed(wanted.name);
        if (current == nullptr)
        {
            problems.push_back({WelviLinResult::SolverProblemJobUnknownPackage, wanted, {}, wanted.name, {}});
            return;
        }
        const Package* newest = Newest(wanted);
        if (newest != nullptr && CompareVersions(newest->Version(), current->Version()) > 0)
        {
            Choose(*newest, *newest);
        }
    }

    // Takes the package and every installed package that depends on it; false when not installed.
    bool Remove(const std::string& name)
    {
        const Package* current = Installed(name);
        if (current == nullptr)
        {
            return false;
        }
        Package package = *current;
        removed.push_back(name);
        for (const auto& other : installed)
        {
            bool dependsOnIt = false;
            for (const auto& alternative : SplitList(Get(other.fields, "Depends"), '|'))
            {
                for (const auto& entry : SplitList(alternative))
                {
                    dependsOnIt = dependsOnIt || ParseRelation(entry).name == name;
                }
            }
            if (dependsOnIt && Installed(other.Name()) != nullptr)
            {
                Remove(other.Name());
            }
        }
        operations.push_back({WelviLinSolverTransaction::Remove, package, package});
        return true;
    }

    const Package* Installed(const std::string& name) const
    {
        for (const auto& gone : removed)
        {
            if (gone == name) return nullptr;
        }
        for (const auto& package : installed)
        {
            if (package.Name() == name) return &package;
        }
        return nullptr;
    }

    const Package* Newest(const Relation& relation) const
    {
        const Package* newest = nullptr;
        for (const auto& package : available)
        {
            if (Allows(relation, package) && (newest == nullptr || CompareVersions(package.Version(), newest->Version()) > 0))
            {
                newest = &package;
            }
        }
        return newest;
    }

private:
    const std::vector<Package> available;
    const std::vector<Package> installed;
    std::vector<std::string> removed;

    bool Met(const Relation& relation) const
    {
        const Package* current = Installed(relation.name);
        if (current != nullptr && Allows(relation, *current))
        {
            return true;
        }
        for (const auto& package : chosen)
        {
            if (Allows(relation, package)) return true;
        }
        return false;
    }

    bool IsChosen(const std::string& name) const
    {
        for (const auto& package : chosen)
        {
            if (package.Name() == name) return true;
        }
        return false;
    }

    void Choose(const Package& package, const Package& requested)
    {
        if (IsChosen(package.Name()))
        {
            return;
        }
        chosen.push_back(package);
        const Package* current = Installed(package.Name());
        if (current != nullptr && current->Version() == package.Version())
        {
            return;
        }
        for (const auto& entry : SplitList(Get(package.fields, "Depends")))
        {
            std::vector<Relation> alternatives;
            for (const auto& alternative : SplitList(entry, '|'))
            {
                alternatives.push_back(ParseRelation(alternative));
            }
            bool met = false;
            for (const auto& relation : alternatives)
            {
                met = met || Met(relation);
            }
            for (size_t i = 0; i < alternatives.size() && !met; i++)
            {
                const Package* candidate = IsChosen(alternatives[i].name) ? nullptr : Newest(alternatives[i]);
                if (candidate != nullptr)
                {
                    Choose(*candidate, requested);
                    met = true;
                }
            }
            if (!met && !alternatives.empty())
            {
                problems.push_back({WelviLinResult::SolverProblemNothingProvidesDependency, alternatives[0], {package}, requested.Name(), {requested}});
            }
        }
        WelviLinSolverTransaction type = current == nullptr ? WelviLinSolverTransaction::Install
            : CompareVersions(package.Version(), current->Version()) > 0 ? WelviLinSolverTransaction::Upgrade
            : WelviLinSolverTransaction::Downgrade;
        operations.push_back({type, current != nullptr ? *current : package, package});
    }
};

// Solves the removals, installs and upgrades of a transaction; false when a removed package is
// not installed, which the caller answers with PackageDoesNotExist.
bool Solve(Solver& solver, const std::vector<std::string>& installs, const std::vector<std::string>& upgrades,
           const std::vector<std::string>& removes, std::string& missing)
{
    for (const auto& name : removes)
    {
        if (!solver.Remove(name))
        {
            missing = name;
            return false;
        }
    }
    for (const auto& spec : installs)
    {
        solver.Install(spec);
    }
    for (const auto& spec : upgrades)
    {
        solver.Upgrade(spec);
    }
    return true;
}

// The completed options of a transaction: recommended and suggested packages, forward
// incompatibility and, when it can't be solved, its problems.
void SetCompletedOptions(Work& work, const Solver& solver)
{
    Results& results = *work.results;
    const std::pair<const char*, std::vector<WELVILIN_PACKAGE_INFO*>*> lists[] = {
        {"Recommends", &results.recommended}, {"Suggests", &results.suggested}};
    for (const auto& list : lists)
    {
        for (const auto& chosen : solver.chosen)
        {
            for (const auto& entry : SplitList(Get(chosen.fields, list.first)))
            {
                for (const auto& alternative : SplitList(entry, '|'))
                {
                    Relation relation = ParseRelation(alternative);
                    const Package* package = solver.Newest(relation);
                    if (package != nullptr && solver.Installed(relation.name) == nullptr)
                    {
                        list.second->push_back(PackageRecord(results.arena, *package));
                    }
                }
            }
        }
    }
    for (const auto& chosen : solver.chosen)
    {
        results.forwardIncompatibility = results.forwardIncompatibility || std::atoi(Get(chosen.fields, "CompatibilityVersion").c_str()) > 1;
    }
    if (solver.problems.empty())
    {
        return;
    }
    Arena& arena = results.arena;
    auto* problems = arena.Keep(std::vector<WELVILIN_SOLVER_PROBLEM_INFO>(solver.problems.size()));
    for (size_t i = 0; i < solver.problems.size(); i++)
    {
        const Problem& problem = solver.problems[i];
        auto optional = [&arena](const std::string& text) { return text.empty() ? nullptr : arena.String(text); };
        auto* solution = arena.Keep(WELVILIN_SOLVER_SOLUTION_INFO{JobInstall, 0,
            problem.requestedPackage.empty() ? nullptr : PackageRecord(arena, problem.requestedPackage[0]), nullptr,
            arena.String(problem.requested), nullptr, nullptr});
        (*problems)[i] = {problem.code, problem.dependent.empty() ? nullptr : PackageRecord(arena, problem.dependent[0]), nullptr,
            arena.String(problem.relation.name), optional(problem.relation.version), optional(problem.relation.op), 1, solution};
    }
    results.problems = problems->data();
    results.problemCount = problems->size();
}

// Fails with UnsolvableTransaction, chaining one error entry per solver problem.
WelviLinResult Unsolvable(Work& work, const Solver& solver)
{
    std::vector<std::string> names;
    for (const auto& problem : solver.problems)
    {
        names.push_back(problem.relation.name);
    }
    WelviLinResult result = work.Fail(WelviLinResult::UnsolvableTransaction, names);
    Arena& arena = work.results->arena;
    auto* chained = arena.Keep(std::vector<WELVILIN_EXCEPTION_INFO>());
    for (const auto& problem : solver.problems)
    {
        std::vector<std::string> parameters = {problem.relation.name};
        if (!problem.dependent.empty())
        {
            parameters.insert(parameters.begin(), problem.dependent[0].Name());
        }
        chained->push_back({static_cast<int32_t>(problem.code), arena.String(__FILE__), __LINE__,
                            parameters.size(), arena.Strings(parameters), 0, nullptr});
    }
    work.results->errorInfo->ChainedExceptionsLength = chained->size();
    work.results->errorInfo->ChainedExceptions = chained->data();
    return result;
}

const char* StepName(WelviLinSolverTransaction type)
{
    switch (type)
    {
        case WelviLinSolverTransaction::Install: return "install";
        case WelviLinSolverTransaction::Upgrade: return "upgrade";
        case WelviLinSolverTransaction::Downgrade: return "downgrade";
        default: return "remove";
    }
}

WelviLinResult Transaction(Work& work, const std::vector<std::string>& installs, const std::vector<std::string>& upgrades,
                           const std::vector<std::string>& removes)
{
    bool simulate = (work.Number(WelviLinRequestOption::Flags) & Simulate) != 0;
    bool acceptLicenses = (work.Number(WelviLinRequestOption::Flags) & AcceptLicenses) != 0;
    std::vector<Package> available;
    std::vector<Package> installed;
    std::string installedPath;
    {
        std::lock_guard<std::mutex> lock(g_mutex);
        available = g_session.Available();
        installed = g_session.installed;
        installedPath = g_session.InstalledPath();
    }
    if (!simulate)
    {
        std::string names;
        for (const auto& list : {installs, upgrades, removes})
        {
            for (const auto& name : list)
            {
                names += (names.empty() ? "" : ", ") + name;
            }
        }
        work.Progress(WelviLinActionType::ResolvingDependencies, 0, names);
    }
    Solver solver(available, installed);
    std::string missing;
    if (!Solve(solver, installs, upgrades, removes, missing))
    {
        return work.Fail(WelviLinResult::PackageDoesNotExist, {missing});
    }
    SetCompletedOptions(work, solver);
    if (!solver.problems.empty())
    {
        return Unsolvable(work, solver);
    }
    for (const auto& operation : solver.operations)
    {
        if (!simulate && !acceptLicenses && operation.type != WelviLinSolverTransaction::Remove && Find(operation.target.fields, "Eula") != nullptr)
        {
            return work.Fail(WelviLinResult::EulasNotAccepted, {operation.target.Name()});
        }
    }
    for (const auto& operation : solver.operations)
    {
        if (work.Cancelled())
        {
            return WelviLinResult::UserCancelledRequest;
        }
        std::string name = operation.target.Name();
        if (simulate)
        {
            Arena arena;
            WELVILIN_SOLVER_OPERATION_INFO info = {operation.type, PackageRecord(arena, operation.source), PackageRecord(arena, operation.target)};
            WelviLinResult result = work.Data(&info, sizeof(info));
            if (result != WelviLinResult::Success)
            {
                return result;
            }
            continue;
        }
        work.Progress(WelviLinActionType::SolverTransactionStepBegin, 0, StepName(operation.type), name);
        if (operation.type == WelviLinSolverTransaction::Remove)
        {
            work.Progress(WelviLinActionType::Removing, 0, name);
        }
        else
        {
            work.Progress(WelviLinActionType::Installing, 0, name, installedPath);
        }
        {
            std::lock_guard<std::mutex> lock(g_mutex);
            auto& packages = g_session.installed;
            size_t i = 0;
            while (i < packages.size() && packages[i].Name() != name) i++;
            if (operation.type == WelviLinSolverTransaction::Remove && i < packages.size())
            {
                packages.erase(packages.begin() + i);
            }
            else if (operation.type != WelviLinSolverTransaction::Remove)
            {
                if (i == packages.size())
                {
                    packages.push_back(Package());
                }
                packages[i] = operation.target;
                Set(packages[i].fields, "RepositoryName", operation.target.repository);
            }
            SaveInstalled(g_session);
        }
        work.results->rebootNeeded = work.results->rebootNeeded || Lower(Get(operation.source.fields, "RebootNeeded")) == "yes"
            || Lower(Get(operation.target.fields, "RebootNeeded")) == "yes";
        work.Progress(WelviLinActionType::SolverTransactionStepEnd, 100, StepName(operation.type), name);
    }
    return WelviLinResult::Success;
}

WelviLinResult ListInstalledPackages(Work& work)
{
    std::vector<Package> packages;
    {
        std::lock_guard<std::mutex> lock(g_mutex);
        packages = g_session.installed;
    }
    return SendPackages(work, packages);
}

WelviLinResult ListUpgradable(Work& work)
{
    std::vector<Package> available;
    std::vector<Package> installed;
    std::vector<std::string> names = work.List(WelviLinRequestOption::RepositoryNamesArray);
    {
        std::lock_guard<std::mutex> lock(g_mutex);
        for (const auto& name : names)
        {
            if (g_session.FindFeed(name) == nullptr)
            {
                return work.Fail(WelviLinResult::RepositoryDoesNotExist, {name});
            }
        }
        for (const auto& package : g_session.Available())
        {
            bool listed = names.empty();
            for (const auto& name : names)
            {
                listed = listed || package.repository == name;
            }
            if (listed)
            {
                available.push_back(package);
            }
        }
        installed = g_session.installed;
    }
    Solver solver(available, installed);
    for (const auto& current : installed)
    {
        if (work.Cancelled())
        {
            return WelviLinResult::UserCancelledRequest;
        }
        const Package* newest = solver.Newest({current.Name(), ">>", current.Version()});
        if (newest != nullptr)
        {
            Arena arena;
            WELVILIN_SOLVER_OPERATION_INFO info = {WelviLinSolverTransaction::Upgrade, PackageRecord(arena, current), PackageRecord(arena, *newest)};
            WelviLinResult result = work.Data(&info, sizeof(info));
            if (result != WelviLinResult::Success)
            {
                return result;
            }
        }
    }
    return WelviLinResult::Success;
}

// For each EULA package that the packages to install name, its file and the packages naming it.
WelviLinResult ListEulas(Work& work)
{
    std::vector<Package> available;
    std::vector<Package> installed;
    std::vector<Feed> feeds;
    {
        std::lock_guard<std::mutex> lock(g_mutex);
        available = g_session.Available();
        installed = g_session.installed;
        feeds = g_session.feeds;
    }
    Solver solver(available, installed);
    std::string missing;
    if (!Solve(solver, work.List(WelviLinRequestOption::ComplexInstallPackageNamesArray), work.List(WelviLinRequestOption::ComplexUpgradePackageNamesArray),
               work.List(WelviLinRequestOption::ComplexRemovePackageNamesArray), missing))
    {
        return work.Fail(WelviLinResult::PackageDoesNotExist, {missing});
    }
    if (!solver.problems.empty())
    {
        SetCompletedOptions(work, solver);
        return Unsolvable(work, solver);
    }
    std::vector<std::pair<std::string, std::vector<Package>>> eulas;
    for (const auto& operation : solver.operations)
    {
        for (const auto& eula : SplitList(Get(operation.target.fields, "Eula")))
        {
            size_t i = 0;
            while (i < eulas.size() && eulas[i].first != eula) i++;
            if (i == eulas.size())
            {
                eulas.push_back({eula, {}});
            }
            eulas[i].second.push_back(operation.target);
        }
    }
    for (const auto& eula : eulas)
    {
        if (work.Cancelled())
        {
            return WelviLinResult::UserCancelledRequest;
        }
        work.Progress(WelviLinActionType::GettingEulaDisplayInfo, 0, eula.first);
        const Package* package = solver.Newest({eula.first, "", ""});
        if (package == nullptr)
        {
            return work.Fail(WelviLinResult::EulaDisplayPackagesNotFound, {eula.first});
        }
        std::string folder;
        for (const auto& feed : feeds)
        {
            if (feed.name == package->repository) folder = FeedFolder(feed.uri);
        }
        std::string path = folder + "/" + Get(package->fields, "Filename");
        size_t dot = path.rfind('.');
        std::string contentType = dot == std::string::npos || path.find('/', dot) != std::string::npos ? std::string() : path.substr(dot + 1);
        Arena arena;
        auto* packages = arena.Keep(std::vector<WELVILIN_PACKAGE_INFO>(eula.second.size()));
        for (size_t i = 0; i < eula.second.size(); i++)
        {
            FillPackageInfo(arena, eula.second[i], (*packages)[i]);
        }
        WELVILIN_EULA_INFO info = {PackageRecord(arena, *package), arena.String(path), contentType.c_str(), packages->size(), packages->data()};
        WelviLinResult result = work.Data(&info, sizeof(info));
        if (result != WelviLinResult::Success)
        {
            return result;
        }
    }
    return WelviLinResult::Success;
}

WelviLinResult InvokeAction(Work& work)
{
    std::string name = work.Text(WelviLinRequestOption::PackageName);
    if (work.Number(WelviLinRequestOption::PackageAction) != LaunchExecutable)
    {
        return work.Fail(WelviLinResult::InternalBadArgument, {name});
    }
    bool installed = false;
    {
        std::lock_guard<std::mutex> lock(g_mutex);
        for (const auto& package : g_session.installed)
        {
            installed = installed || package.Name() == name;
        }
    }
    if (!installed)
    {
        return work.Fail(WelviLinResult::PackageDoesNotExist, {name});
    }
    work.Progress(WelviLinActionType::Activating, 0, name);
    return WelviLinResult::Success;
}

WelviLinResult Dispatch(Work& work)
{
    switch (work.type)
    {
        case WelviLinRequestType::ConfigurationGet:
            return ConfigurationGet(work);
        case WelviLinRequestType::ConfigurationSet:
            return ConfigurationSet(work);
        case WelviLinRequestType::ConfigurationRepositoryAdd:
            return RepositoryAdd(work);
        case WelviLinRequestType::ConfigurationRepositoryEdit:
            return RepositoryEdit(work);
        case WelviLinRequestType::ConfigurationRepositoryRemove:
            return RepositoryRemove(work);
        case WelviLinRequestType::ConfigurationRepositoryList:
            return RepositoryList(work);
        case WelviLinRequestType::RepositoryUpdate:
            return RepositoryUpdate(work);
        case WelviLinRequestType::PoolListAvailablePackages:
            return ListAvailablePackages(work);
        case WelviLinRequestType::PackageListFields:
            return ListFields(work);
        case WelviLinRequestType::PoolListInstalledPackages:
            return ListInstalledPackages(work);
        case WelviLinRequestType::PoolListUpgradable:
            return ListUpgradable(work);
        case WelviLinRequestType::PackageInstall:
            return Transaction(work, work.List(WelviLinRequestOption::PackageNamesArray), {}, {});
        case WelviLinRequestType::PackageUpgrade:
            return Transaction(work, {}, work.List(WelviLinRequestOption::PackageNamesArray), {});
        case WelviLinRequestType::PackageRemove:
            return Transaction(work, {}, {}, work.List(WelviLinRequestOption::PackageNamesArray));
        case WelviLinRequestType::ComplexSolverTransaction:
            return Transaction(work, work.List(WelviLinRequestOption::ComplexInstallPackageNamesArray),
                               work.List(WelviLinRequestOption::ComplexUpgradePackageNamesArray),
                               work.List(WelviLinRequestOption::ComplexRemovePackageNamesArray));
        case WelviLinRequestType::ListDisplayableEulas:
            return ListEulas(work);
        case WelviLinRequestType::PackageInvokeAction:
            return InvokeAction(work);
        default:
            return work.Fail(WelviLinResult::InternalNotImplemented, {});
    }
}

// Runs one perform to its end and calls the completed callback last.
WelviLinResult Run(std::unique_ptr<Work> work)
{
    work->Progress(WelviLinActionType::TransactionProgress, 0);
    WelviLinResult result = work->Cancelled() ? WelviLinResult::UserCancelledRequest : Dispatch(*work);
    if (result != WelviLinResult::Success && work->results->errorInfo == nullptr)
    {
        work->Fail(result, {});
    }
    work->Progress(WelviLinActionType::TransactionProgress, 100);
    {
        std::lock_guard<std::mutex> lock(g_mutex);
        work->request->result = result;
        work->request->results = std::move(work->results);
        work->request->resultsReady = true;
    }
    work->Completed(result);
    {
        std::lock_guard<std::mutex> lock(g_mutex);
        work->request->running = false;
        work->request->completed = true;
    }
    work->request->finished.notify_all();
    return result;
}

WelviLinResult Start(uint32_t handle, WelviLinRequestType type, bool async)
{
    std::unique_ptr<Work> work;
    {
        std::lock_guard<std::mutex> lock(g_mutex);
        std::shared_ptr<Request> request = FindRequest(handle);
        if (request == nullptr)
        {
            return WelviLinResult::InvalidRequestHandle;
        }
        if (request->running || !g_session.initialized)
        {
            return WelviLinResult::InternalInvalidObjectState;
        }
        request->running = true;
        request->resultsReady = false;
        request->completed = false;
        request->cancelled = false;
        request->results.reset();
        work.reset(new Work(handle, type, request));
    }
    if (!async)
    {
        return Run(std::move(work));
    }
    std::thread(Run, std::move(work)).detach();
    return WelviLinResult::Success;
}

WelviLinResult SetOption(uint32_t handle, WelviLinRequestOption option, const Option& value)
{
    std::lock_guard<std::mutex> lock(g_mutex);
    std::shared_ptr<Request> request = FindRequest(handle);
    if (request == nullptr)
    {
        return WelviLinResult::InvalidRequestHandle;
    }
    request->options[option] = value;
    return WelviLinResult::Success;
}

Option Number(uint64_t number)
{
    Option option;
    option.number = number;
    return option;
}

Option Pointer(void* pointer)
{
    Option option;
    option.pointer = pointer;
    return option;
}

// Answers a completed option as a pointer-sized value, whichever getter asks for it.
WelviLinResult GetCompletedOption(uint32_t requestHandle, WelviLinRequestCompletedOption requestCompletedOption, intptr_t* value)
{
    std::lock_guard<std::mutex> lock(g_mutex);
    std::shared_ptr<Request> request = FindRequest(requestHandle);
    if (request == nullptr)
    {
        return WelviLinResult::InvalidRequestHandle;
    }
    if (!request->resultsReady)
    {
        return WelviLinResult::InternalInvalidObjectState;
    }
    Results& results = *request->results;
    switch (requestCompletedOption)
    {
        case WelviLinRequestCompletedOption::SolverProblemsArraySize:
            *value = results.problemCount;
            break;
        case WelviLinRequestCompletedOption::SolverProblemsArray:
            *value = reinterpret_cast<intptr_t>(&results.problems);
            break;
        case WelviLinRequestCompletedOption::RecommendedPackagesArraySize:
            *value = results.recommended.size();
            break;
        case WelviLinRequestCompletedOption::RecommendedPackagesArray:
            *value = reinterpret_cast<intptr_t>(results.recommended.data());
            break;
        case WelviLinRequestCompletedOption::SuggestedPackagesArraySize:
            *value = results.suggested.size();
            break;
        case WelviLinRequestCompletedOption::SuggestedPackagesArray:
            *value = reinterpret_cast<intptr_t>(results.suggested.data());
            break;
        case WelviLinRequestCompletedOption::RebootNeeded:
            *value = results.rebootNeeded ? 1 : 0;
            break;
        case WelviLinRequestCompletedOption::ForwardIncompatibility:
            *value = results.forwardIncompatibility ? 1 : 0;
            break;
        default:
            return WelviLinResult::InternalBadArgument;
    }
    return WelviLinResult::Success;
}

// ---------------------------------------------------------------------------------------------
// Error descriptions

const char* Description(WelviLinResult result)
{
    switch (result)
    {
        case WelviLinResult::Success: return "The operation completed successfully.";
        case WelviLinResult::InvalidRequestHandle: return "The request handle is not valid.";
        case WelviLinResult::RepositoryNameAlreadyTaken: return "A feed with this name is already configured.";
        case WelviLinResult::RepositoryUriAlreadyTaken: return "A feed with this URI is already configured.";
        case WelviLinResult::UnknownErrorOccuredInCallback: return "An unknown error occurred in a callback.";
        case WelviLinResult::InvalidVersionString: return "The version string is not valid.";
        case WelviLinResult::FailedToOpenFile: return "The file could not be opened.";
        case WelviLinResult::PackageDoesNotExist: return "The package is not installed.";
        case WelviLinResult::InvalidPath: return "The path does not exist.";
        case WelviLinResult::UserCancelledRequest: return "The request was cancelled.";
        case WelviLinResult::CouldNotDownloadRepository: return "The feed could not be downloaded.";
        case WelviLinResult::AttributeValueNotValidBoolean: return "The attribute value is not a valid boolean.";
        case WelviLinResult::MissingAttributeColonSeparator: return "A line of the file has no colon between the field name and its value.";
        case WelviLinResult::EmptyConfigAttributeName: return "The configuration attribute name is empty.";
        case WelviLinResult::CannotLoadRepository: return "The feed's package list could not be loaded.";
        case WelviLinResult::CompareVersionsInvalidOperator: return "The version compare operator is not valid.";
        case WelviLinResult::PackagePathCannotBeEmpty: return "The package path cannot be empty.";
        case WelviLinResult::UnsolvableTransaction: return "The transaction cannot be solved.";
        case WelviLinResult::EulasNotAccepted: return "The license agreements have not been accepted.";
        case WelviLinResult::SettingNotConfigurable: return "The setting is not configurable.";
        case WelviLinResult::EmptyRepositoryName: return "The feed name is empty.";
        case WelviLinResult::EmptyRepositoryUri: return "The feed URI is empty.";
        case WelviLinResult::RepositoryDoesNotExist: return "The feed does not exist.";
        case WelviLinResult::EulaDisplayPackagesNotFound: return "A license agreement package was not found in any feed.";
        case WelviLinResult::ProxyAuthenticationRequired: return "The proxy server requires authentication.";
        case WelviLinResult::InternalBadArgument: return "An argument is not valid.";
        case WelviLinResult::InternalNotImplemented: return "The operation is not implemented.";
        case WelviLinResult::InternalUndefinedError: return "An undefined error occurred.";
        case WelviLinResult::InternalInvalidObjectState: return "The object is not in a valid state for this operation.";
        case WelviLinResult::SolverProblemJobUnknownPackage: return "The requested package is not known.";
        case WelviLinResult::SolverProblemNothingProvidesDependency: return "No package provides a dependency.";
        default: return nullptr;
    }
}

} // namespace

// ---------------------------------------------------------------------------------------------
// Exports

extern "C" {

WelviLinResult welvilin_InitializeW(const char16_t* userConfigurationFilePath)
{
    std::lock_guard<std::mutex> lock(g_mutex);
    g_session = Session();
    if (userConfigurationFilePath != nullptr)
    {
        g_session.configPath = ToUtf8(userConfigurationFilePath);
    }
    else
    {
        const char* home = std::getenv("HOME");
        std::string folder = std::string(home != nullptr ? home : ".") + "/.welvilin";
        mkdir(folder.c_str(), 0755);
        g_session.configPath = folder + "/config.ini";
        if (!std::ifstream(g_session.configPath))
        {
            SaveConfiguration(g_session);
        }
    }
    if (!LoadConfiguration(g_session))
    {
        g_session = Session();
        return WelviLinResult::FailedToOpenFile;
    }
    LoadInstalled(g_session);
    g_session.initialized = true;
    return WelviLinResult::Success;
}

WelviLinResult welvilin_Finalize()
{
    std::lock_guard<std::mutex> lock(g_mutex);
    g_session = Session();
    return WelviLinResult::Success;
}

WelviLinResult welvilin_GetErrorDescriptionW(WelviLinResult result, uint32_t language, char16_t* description, size_t length, size_t* amountCopied)
{
    switch (language)
    {
        case 0x0000: case 0x0409: case 0x040C: case 0x0407: case 0x0411: case 0x0412: case 0x0804:
            break;
        default:
            return WelviLinResult::InternalBadArgument;
    }
    const char* known = Description(result);
    std::u16string text = ToUtf16(known != nullptr ? known : "Error " + std::to_string(static_cast<int32_t>(result)) + ".");
    if (description == nullptr)
    {
        *amountCopied = text.size();
        return WelviLinResult::Success;
    }
    size_t count = text.size() < length ? text.size() : length;
    text.copy(description, count);
    *amountCopied = count;
    return WelviLinResult::Success;
}

WelviLinResult welvilin_CompareVersionsW(const char16_t* version1, uint32_t compareOperator, const char16_t* version2, int32_t* isSatisfied)
{
    if (compareOperator < 1 || compareOperator > 6)
    {
        return WelviLinResult::CompareVersionsInvalidOperator;
    }
    std::string left = ToUtf8(version1);
    std::string right = ToUtf8(version2);
    if (left.empty() || right.empty())
    {
        return WelviLinResult::InvalidVersionString;
    }
    *isSatisfied = Satisfies(CompareVersions(left, right), compareOperator) ? 1 : 0;
    return WelviLinResult::Success;
}

WelviLinResult welvilin_OpenRequest(uint32_t* requestHandle)
{
    std::lock_guard<std::mutex> lock(g_mutex);
    if (!g_session.initialized)
    {
        return WelviLinResult::InternalInvalidObjectState;
    }
    *requestHandle = g_nextHandle++;
    g_requests[*requestHandle] = std::make_shared<Request>();
    return WelviLinResult::Success;
}

WelviLinResult welvilin_SetRequestOption_bool(uint32_t requestHandle, WelviLinRequestOption requestOption, int32_t value)
{
    return SetOption(requestHandle, requestOption, Number(value != 0 ? 1 : 0));
}

WelviLinResult welvilin_SetRequestOption_i64(uint32_t requestHandle, WelviLinRequestOption requestOption, int64_t value)
{
    return SetOption(requestHandle, requestOption, Number(static_cast<uint64_t>(value)));
}

WelviLinResult welvilin_SetRequestOption_u64(uint32_t requestHandle, WelviLinRequestOption requestOption, uint64_t value)
{
    return SetOption(requestHandle, requestOption, Number(value));
}

WelviLinResult welvilin_SetRequestOption_sizet(uint32_t requestHandle, WelviLinRequestOption requestOption, size_t value)
{
    return SetOption(requestHandle, requestOption, Number(value));
}

WelviLinResult welvilin_SetRequestOption_wstr(uint32_t requestHandle, WelviLinRequestOption requestOption, const char16_t* value)
{
    Option option;
    option.text = ToUtf8(value);
    return SetOption(requestHandle, requestOption, option);
}

WelviLinResult welvilin_SetRequestOption_wstrarray(uint32_t requestHandle, WelviLinRequestOption requestOption, const char16_t** value, uint64_t count)
{
    Option option;
    for (uint64_t i = 0; i < count; i++)
    {
        option.list.push_back(ToUtf8(value[i]));
    }
    return SetOption(requestHandle, requestOption, option);
}

WelviLinResult welvilin_SetRequestOption_obj(uint32_t requestHandle, WelviLinRequestOption requestOption, void* value)
{
    return SetOption(requestHandle, requestOption, Pointer(value));
}

WelviLinResult welvilin_SetRequestOption_func(uint32_t requestHandle, WelviLinRequestOption requestOption, void* value)
{
    return SetOption(requestHandle, requestOption, Pointer(value));
}

WelviLinResult welvilin_PerformRequest(uint32_t requestHandle, WelviLinRequestType requestType)
{
    return Start(requestHandle, requestType, false);
}

WelviLinResult welvilin_PerformRequestAsync(uint32_t requestHandle, WelviLinRequestType requestType)
{
    return Start(requestHandle, requestType, true);
}

WelviLinResult welvilin_WaitUntilRequestCompletes(uint32_t requestHandle)
{
    std::unique_lock<std::mutex> lock(g_mutex);
    std::shared_ptr<Request> request = FindRequest(requestHandle);
    if (request == nullptr)
    {
        return WelviLinResult::InvalidRequestHandle;
    }
    if (!request->running && !request->completed)
    {
        return WelviLinResult::InternalInvalidObjectState;
    }
    request->finished.wait(lock, [&request] { return !request->running; });
    return request->result;
}

WelviLinResult welvilin_IsRequestCompleted(uint32_t requestHandle)
{
    std::lock_guard<std::mutex> lock(g_mutex);
    std::shared_ptr<Request> request = FindRequest(requestHandle);
    if (request == nullptr)
    {
        return WelviLinResult::InvalidRequestHandle;
    }
    return request->completed ? WelviLinResult::Success : WelviLinResult::InternalInvalidObjectState;
}

WelviLinResult welvilin_CancelRequest(uint32_t requestHandle)
{
    std::lock_guard<std::mutex> lock(g_mutex);
    std::shared_ptr<Request> request = FindRequest(requestHandle);
    if (request == nullptr)
    {
        return WelviLinResult::InvalidRequestHandle;
    }
    request->cancelled = true;
    return WelviLinResult::Success;
}

WelviLinResult welvilin_GetRequestCompletedOption_bool(uint32_t requestHandle, WelviLinRequestCompletedOption requestCompletedOption, intptr_t* value)
{
    return GetCompletedOption(requestHandle, requestCompletedOption, value);
}

WelviLinResult welvilin_GetRequestCompletedOption_sizet(uint32_t requestHandle, WelviLinRequestCompletedOption requestCompletedOption, intptr_t* value)
{
    return GetCompletedOption(requestHandle, requestCompletedOption, value);
}

WelviLinResult welvilin_GetRequestCompletedOption_obj(uint32_t requestHandle, WelviLinRequestCompletedOption requestCompletedOption, intptr_t* value)
{
    return GetCompletedOption(requestHandle, requestCompletedOption, value);
}

WelviLinResult welvilin_GetRequestCompletedOption_wstr(uint32_t requestHandle, WelviLinRequestCompletedOption, intptr_t*)
{
    std::lock_guard<std::mutex> lock(g_mutex);
    return FindRequest(requestHandle) == nullptr ? WelviLinResult::InvalidRequestHandle : WelviLinResult::InternalBadArgument;
}

WelviLinResult welvilin_GetRequestErrorInfo(uint32_t requestHandle, WELVILIN_EXCEPTION_INFO** errorInfo)
{
    std::lock_guard<std::mutex> lock(g_mutex);
    std::shared_ptr<Request> request = FindRequest(requestHandle);
    if (request == nullptr)
    {
        return WelviLinResult::InvalidRequestHandle;
    }
    *errorInfo = request->results != nullptr ? request->results->errorInfo : nullptr;
    return WelviLinResult::Success;
}

WelviLinResult welvilin_ResetRequest(uint32_t requestHandle)
{
    std::lock_guard<std::mutex> lock(g_mutex);
    std::shared_ptr<Request> request = FindRequest(requestHandle);
    if (request == nullptr)
    {
        return WelviLinResult::InvalidRequestHandle;
    }
    if (request->running)
    {
        return WelviLinResult::InternalInvalidObjectState;
    }
    request->options.clear();
    request->results.reset();
    request->resultsReady = false;
    request->completed = false;
    request->result = WelviLinResult::Success;
    return WelviLinResult::Success;
}

WelviLinResult welvilin_CloseRequest(uint32_t requestHandle)
{
    std::lock_guard<std::mutex> lock(g_mutex);
    return g_requests.erase(requestHandle) == 0 ? WelviLinResult::InvalidRequestHandle : WelviLinResult::Success;
}

} // extern "C"
