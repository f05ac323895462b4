/*
 * Stands in for the Windows API functions behind named mutexes (kernel32 CreateMutex, OpenMutex,
 * ReleaseMutex; advapi32 InitializeSecurityDescriptor, SetSecurityDescriptorDacl) under Mono off
 * Windows. Mapped by <dllmap> in the calling assembly's .config; built by Win32.targets with gcc.
 *
 * A named mutex is real on this machine: a lock file in MUTEX_DIRECTORY, locked (flock) by the
 * process that created it for as long as that process has a handle of that name open, so other
 * processes see it. The handles are Mono's own mutex handles, because System.Threading.Mutex
 * releases and closes them through the Mono runtime; this process's handles of a name are found
 * through Mono's named mutexes. Mono closes handles without calling in here, so while names are
 * held a thread looks every 20 ms for names whose last handle is closed and unlocks them.
 */
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <unistd.h>
#include <mono/metadata/appdomain.h>
#include <mono/metadata/class.h>
#include <mono/metadata/object.h>
#include <mono/metadata/threads.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_ALREADY_EXISTS 183
#define SE_DACL_PRESENT 0x0004
#define MUTEX_MODIFY_STATE 0x0001
#define MUTEX_DIRECTORY "/tmp/win32-mutexes"

typedef struct
{
    unsigned char Revision;
    unsigned char Sbz1;
    unsigned short Control;
    void *Owner;
    void *Group;
    void *Sacl;
    void *Dacl;
} SECURITY_DESCRIPTOR;

/* The names this process created, with their locked files. */
typedef struct HeldName
{
    char *name;
    int fd;
    struct HeldName *next;
} HeldName;

static HeldName *held_names;
static pthread_mutex_t held_names_lock = PTHREAD_MUTEX_INITIALIZER;
static int watching;

static MonoObject *invoke(const char *class_name, const char *method_name, int argc, void **args)
{
    MonoClass *klass = mono_class_from_name(mono_get_corlib(), "System.Threading", class_name);
    return mono_runtime_invoke(mono_class_get_method_from_name(klass, method_name, argc), NULL, args, NULL);
}

static void *create_mono_mutex(int initially_owned, const char *name)
{
    MonoBoolean owned = initially_owned, created;
    void *args[] = { &owned, name ? mono_string_new(mono_domain_get(), name) : NULL, &created };
    return *(void **)mono_object_unbox(invoke("Mutex", "CreateMutex_internal", 3, args));
}

/* A new handle of this process's mutex of that name, or NULL when none is open. */
static void *open_mono_mutex(const char *name)
{
    int rights = MUTEX_MODIFY_STATE, error;
    void *args[] = { mono_string_new(mono_domain_get(), name), &rights, &error };
    return *(void **)mono_object_unbox(invoke("Mutex", "OpenMutex_internal", 3, args));
}

static void close_mono_handle(void *handle)
{
    void *args[] = { &handle };
    invoke("NativeEventCalls", "CloseEvent_internal", 1, args);
}

/* The locked file of a name, or -1 when another process holds it. */
static int lock_name(const char *name)
{
    char path[4096];
    mkdir(MUTEX_DIRECTORY, 0777);
    snprintf(path, sizeof path, "%s/%s", MUTEX_DIRECTORY, name);
    int fd = open(path, O_RDONLY | O_CREAT | O_CLOEXEC, 0666);
    if (fd >= 0 && flock(fd, LOCK_EX | LOCK_NB) != 0)
    {
        close(fd);
        fd = -1;
    }
    return fd;
}

/* Unlocks every name whose last handle in this process has been closed since. */
static void unlock_closed_names(void)
{
    HeldName **held = &held_names;
    while (*held)
    {
        void *handle = open_mono_mutex((*held)->name);
        if (handle)
        {
            close_mono_handle(handle);
            held = &(*held)->next;
            continue;
        }
        HeldName *closed = *held;
        *held = closed->next;
        close(closed->fd);
        free(closed->name);
        free(closed);
    }
}

static void *watch_held_names(void *unused)
{
    int watch = 1;
    while (watch)
    {
        usleep(20000);
        /* A runtime that shuts down takes no new threads; the lock files are unlocked as the process ends. */
        if (mono_runtime_is_shutting_down())
        {
            break;
        }
        /* Attached to Mono only while it holds the lock, so a collection never waits for it. */
        pthread_mutex_lock(&held_names_lock);
        MonoThread *thread = mono_thread_attach(mono_get_root_domain());
        unlock_closed_names();
        watch = watching = held_names != NULL;
        mono_thread_detach(thread);
        pthread_mutex_unlock(&held_names_lock);
    }
    return NULL;
}

/* The Win32 last error goes into errno, which Mono reads for SetLastError imports. */
static void *open_mutex(const char *name, int *error)
{
    unlock_closed_names();
    void *handle = open_mono_mutex(name);
    if (!handle)
    {
        int fd = lock_name(name);
        if (fd >= 0)
        {
            close(fd);
            *error = ERROR_FILE_NOT_FOUND;
            return NULL;
        }
        /* Held by another process: an unowned handle stands for it here. */
        handle = create_mono_mutex(0, NULL);
    }
    return handle;
}

static void *create_mutex(int initial_owner, const char *name, int *error)
{
    unlock_closed_names();
    void *handle = open_mono_mutex(name);
    if (handle)
    {
        *error = ERROR_ALREADY_EXISTS;
        return handle;
    }
    int fd = lock_name(name);
    if (fd < 0)
    {
        *error = ERROR_ALREADY_EXISTS;
        return create_mono_mutex(0, NULL);
    }
    HeldName *held = malloc(sizeof *held);
    held->name = strdup(name);
    held->fd = fd;
    held->next = held_names;
    held_names = held;
    if (!watching)
    {
        pthread_t watcher;
        watching = pthread_create(&watcher, NULL, watch_held_names, NULL) == 0 && pthread_detach(watcher) == 0;
    }
    return create_mono_mutex(initial_owner, name);
}

void *OpenMutex(unsigned int desired_access, int inherit_handle, const char *name)
{
    int error = 0;
    pthread_mutex_lock(&held_names_lock);
    void *handle = open_mutex(name, &error);
    pthread_mutex_unlock(&held_names_lock);
    errno = error;
    return handle;
}

void *CreateMutex(void *mutex_attributes, int initial_owner, const char *name)
{
    int error = 0;
    pthread_mutex_lock(&held_names_lock);
    void *handle = create_mutex(initial_owner, name, &error);
    pthread_mutex_unlock(&held_names_lock);
    errno = error;
    return handle;
}

int ReleaseMutex(void *mutex)
{
    void *args[] = { &mutex };
    return *(MonoBoolean *)mono_object_unbox(invoke("Mutex", "ReleaseMutex_internal", 1, args));
}

int InitializeSecurityDescriptor(SECURITY_DESCRIPTOR *descriptor, unsigned int revision)
{
    memset(descriptor, 0, sizeof *descriptor);
    descriptor->Revision = (unsigned char)revision;
    return 1;
}

/* The lock files are open to every user (mode 0666), as a null DACL opens a mutex to everyone. */
int SetSecurityDescriptorDacl(SECURITY_DESCRIPTOR *descriptor, int dacl_present, void *dacl, int dacl_defaulted)
{
    descriptor->Control = dacl_present ? descriptor->Control | SE_DACL_PRESENT : descriptor->Control & ~SE_DACL_PRESENT;
    descriptor->Dacl = dacl;
    return 1;
}
