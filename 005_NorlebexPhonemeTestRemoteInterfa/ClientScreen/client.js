// The second screen: polls the application state and the running test's data (api/...State/getData)
// every second, shows its texts (getText) and sends the patient's answers and commands.
(function () {
  var controllers = {
    RecognitionTestRunning: { name: 'RecognitionState', value: 'LogatomeType', label: 'LogatomeTypeName', commands: ['startTraining', 'startTest', 'notRecognized', 'repeat', 'cancel'] },
    DistinctionTestRunning: { name: 'DistinctionState', value: 'ItemType', label: 'ItemTypeName', commands: ['startTraining', 'startTest', 'repeat', 'cancel'] },
    DetectionTestRunning: { name: 'DetectionState', value: 'DetectionButton', label: 'DetectionButtonTypeName', commands: ['startTest', 'repeat', 'cancel'] }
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

  function statusText(data) {
    var stage = data[current.name.replace('State', 'EngineStage')] || '';
    if (stage === 'TestCompleted') { return [texts.TestCompleted, texts.TestCompletedHelp]; }
    if (stage === 'TestAborting') { return [texts.TestAborting, texts.TestAbortingHelp]; }
    if (stage === 'TestMuteAnsweredYes') { return [texts.MuteAnsweredYes, texts.TestMuteHelp]; }
    if (stage === 'ProfessionalTestRunning') { return [texts.ProfessionalTestRunning, '']; }
    var info = { SoundPlaying: texts.SoundPlaying, UserAnswerRequired: texts.UserAnswerRequired,
                 CorrectAnswer: texts.UserAnswerCorrect, WrongAnswer: texts.UserAnswerWrong }[data.InfoType];
    return [(data.IsTraining ? (texts.TrainingMode || '') + ' ' : '') + (info || ''), data.IsSequenceRunning ? texts.TestRunningHelp : texts.StartTestHelp];
  }

  function render(data) {
    var status = statusText(data);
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
        (data.ActualItem === index && data.IsSequenceRunning ? 'actual' : '');
      button(answers, item[current.label], className, function () {
        var answer = {};
        answer[current.value] = item[current.value];
        request('POST', 'api/' + current.name, answer, null);
      }, data.IsSequenceRunning);
    });
    var captions = { startTraining: texts.StartTrainingButton, startTest: texts.StartTestButton, notRecognized: '?',
                     repeat: texts.RepeatButton || '\u21bb', cancel: texts.TestRunningHelp };
    current.commands.forEach(function (name) {
      var running = data.IsSequenceRunning;
      var enabled = name === 'repeat' ? data.IsRepeatEnabled : (name === 'cancel' || name === 'notRecognized') === running;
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

  poll();
  setInterval(poll, 1000);
})();
