// The second screen: polls the application state and the running test's data (api/...State/getData)
// every second, shows its texts (getText) and sends the patient's answers and commands. Loaded on a
// tablet (from another machine than the PC's own screen at localhost), it keeps a connection to the
// application state hub open while the page is shown, so that the PC knows the tablet is there.
(function () {
  var controllers = {
    RecognitionTestRunning: { name: 'RecognitionState', value: 'LogatomeType', label: 'LogatomeTypeName', commands: ['startTraining', 'startTest', 'notRecognized', 'repeat', 'cancel'] },
    DistinctionTestRunning: { name: 'DistinctionState', value: 'ItemType', label: 'ItemTypeName', commands: ['startTraining', 'startTest', 'repeat', 'cancel'] },
    DetectionTestRunning: { name: 'DetectionState', value: 'DetectionButton', label: 'DetectionButtonTypeName', repeatItem: 2, commands: ['startTest', 'cancel'] }
  };
  var current = null, texts = {};

  function request(method, url, body, done) {
    var xhr = new XMLHttpRequest();
    xhr.open(method, url);
    xhr.onload = function () { if (done && xhr.status === 200) { done(JSON.parse(xhr.responseText)); } };
    if (body) { xhr.setRequestHeader('Content-Type', 'application/json'); }
    xhr.send(body ? JSON.stringify(body) : null);
  }

  function show(id, text) { document.getElementById(id).textContent = text || ''; }

  function button(parent, caption, className, onclick, enabled) {
    var b = document.createElement('button');
    b.textContent = caption;
    b.className = className;
    b.disabled = !enabled;
    b.onclick = onclick;
    parent.appendChild(b);
  }

  function command(name) { request('GET', 'api/' + current.name + '/' + name, null, null); }

  function statusText(data, stage) {
    if (stage === 'TestCompleted') { return [texts.TestCompleted, texts.TestCompletedHelp]; }
    if (stage === 'TestAborting') { return [texts.TestAborting, texts.TestAbortingHelp]; }
    if (stage === 'TestMuteAnsweredYes') { return [texts.MuteAnsweredYes, texts.TestMuteHelp]; }
    if (stage === 'ProfessionalTestRunning') { return [texts.ProfessionalTestRunning, '']; }
    var info = { SoundPlaying: texts.SoundPlaying, UserAnswerRequired: texts.UserAnswerRequired,
                 CorrectAnswer: texts.UserAnswerCorrect, WrongAnswer: texts.UserAnswerWrong }[data.InfoType];
    return [(data.IsTraining ? (texts.TrainingMode || '') + ' ' : '') + (info || ''), data.IsSequenceRunning ? texts.TestRunningHelp : texts.StartTestHelp];
  }

  function render(data) {
    var stage = data[current.name.replace('State', 'EngineStage')] || '';
    var status = statusText(data, stage);
    show('title', texts.TestIntroductionTitle);
    show('introduction', data.IsSequenceRunning ? '' :
      [texts.TestIntroduction1, texts.TestIntroduction2, texts.TestIntroduction3, texts.TestIntroduction4, texts.HandOverControl].join(' '));
    show('status', status[0]);
    show('help', status[1]);
    document.getElementById('progress').value = data.Progress;

    var answers = document.getElementById('answers'), commands = document.getElementById('commands');
    answers.innerHTML = commands.innerHTML = '';
    (data.Items || []).forEach(function (item, index) {
      var className = (item.IsCorrect ? 'correct ' : '') + (item.IsWrong ? 'wrong ' : '') + (item.IsRemotePressed ? 'pressed ' : '') +
        (data.ActualItem === index + 1 && data.IsSequenceRunning ? 'actual' : '');
      var isRepeat = item[current.value] === current.repeatItem;
      button(answers, item[current.label], className, function () {
        var answer = {};
        answer[current.value] = item[current.value];
        if (isRepeat) { command('repeat'); } else { request('POST', 'api/' + current.name, answer, null); }
      }, isRepeat ? data.IsRepeatEnabled : data.IsSequenceRunning);
    });
    var captions = { startTraining: texts.StartTrainingButton, startTest: texts.StartTestButton, notRecognized: '?',
                     repeat: texts.RepeatButton || '\u21bb',
                     cancel: { TestCompleted: texts.TestCompletedHelp, TestAborting: texts.TestAbortingHelp }[stage] || texts.TestRunningHelp };
    current.commands.forEach(function (name) {
      var running = data.IsSequenceRunning;
      // The engines take cancel in each of their stages: it ends a ready test, asks to abort a running one,
      // resumes an aborting one and leaves a completed one.
      var enabled = name === 'repeat' ? data.IsRepeatEnabled : name === 'cancel' ? stage !== '' && stage !== 'Completed' :
        (name === 'notRecognized') === running;
      button(commands, captions[name], '', function () { command(name); }, enabled);
    });
  }

  function poll() {
    request('GET', 'api/ApplicationState?info=' + encodeURIComponent(navigator.userAgent), null, function (state) {
      var next = controllers[state] || null;
      if (next !== current) {
        current = next;
        texts = {};
        ['title', 'introduction', 'status', 'help', 'answers', 'commands'].forEach(function (id) { show(id, ''); });
        if (current) { request('GET', 'api/' + current.name + '/getText', null, function (t) { texts = t; }); }
      }
      if (current) { request('GET', 'api/' + current.name + '/getData', null, render); }
    });
  }

  if (location.hostname !== 'localhost') {
    var connection = new EventSource('signalr/connect?transport=serverSentEvents&connectionData=' +
      encodeURIComponent(JSON.stringify([{ name: 'ApplicationStateHub' }])));
    window.addEventListener('pagehide', function () { connection.close(); });
  }

  poll();
  setInterval(poll, 1000);
})();
